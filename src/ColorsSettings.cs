/*
 * Picks a color setting for each level from a repeating list and paints the ball, the tower, the
 * blocks, the death parts and the background gradient with it. Other scripts reach it through the
 * static Instance set in Awake, so Awake must run before GetColorSetting or ApplyColors is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One ColorSetting for each level, repeating, applied when a level starts.
/// </summary>
public class ColorsSettings : MonoBehaviour
{
    public static ColorsSettings Instance;

    public List<ColorSetting> colorSettings = new List<ColorSetting>();
    public Material basicTransparentMaterial;

    [Header("Colored Objects")]
    public Renderer towerRenderer;
    public Renderer backgroundRenderer;

    void Awake()
    {
        Instance = this;
    }

    public ColorSetting GetColorSetting(int level)
    {
        // Levels count from 1. With three settings, level 1 takes index 0, level 3 takes index 2,
        // and level 4 wraps back to 0. An empty list divides by zero and throws, and a level of 0
        // or less gives a negative index that throws.
        return colorSettings[(level - 1) % colorSettings.Count];
    }

    public void ApplyColors(int level)
    {
        ColorSetting setting = GetColorSetting(level);
        // A ball chosen with its own color keeps it. Only a ball that uses the basic color takes
        // the level's ball color.
        if (HelixBall.Instance.useBasicColor)
        {
            HelixBall.Instance.ChangeColor(setting.ballColor);
        }
        towerRenderer.material.color = setting.towerColor;
        foreach (HelixBlock block in BlockGenerator.Instance.blocks)
        {
            block.ChangeColor(setting.basicPartColor);
            foreach (HelixPart part in block.partsInBlock)
            {
                if (part.isDeath)
                {
                    // Death parts get the setting's whole material in place of their own. This
                    // runs after the block's ChangeColor call.
                    part.mr.material = setting.deathMaterial;
                }
            }
        }
        backgroundRenderer.material.SetColor("_ColorTop", setting.backgroudGradientColorTop);
        backgroundRenderer.material.SetColor("_ColorBottom", setting.backgroudGradientColorBottom);
    }
}
