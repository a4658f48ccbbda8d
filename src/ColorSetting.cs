/*
 * Serializable bundle of colors, plus a death material, for ball, tower, parts and background
 * gradient.
 */
using UnityEngine;

[System.Serializable]
public class ColorSetting
{
    public Color ballColor;
    public Color towerColor;
    public Color basicPartColor;
    public Material deathMaterial;

    public Color backgroudGradientColorTop;
    public Color backgroudGradientColorBottom;
}
