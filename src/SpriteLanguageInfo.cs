/*
 * Pairs a UI sprite with Russian and English sprites and assigns one of them; with no sprite
 * component, or no sprite for that language, the current sprite stays.
 */
using UnityEngine;
using System;
[Serializable]
public class SpriteLanguageInfo
{
    public UI2DSprite ui2dSprite;
    public Sprite russian, english;
    
    public void ApplyRussianLanguage()
    {
        if (ui2dSprite == null)
        {
            return;
        }
        if (russian == null)
        {
            return;
        }
        ui2dSprite.sprite2D = russian;
    }
    public void ApplyEnglishLanguage()
    {
        if (ui2dSprite == null)
        {
            return;
        }
        if (english == null)
        {
            return;
        }
        ui2dSprite.sprite2D = english;
    }
}
