/*
 * Pairs a UI label with Russian and English texts and writes one of them into the label; with no
 * label, or an empty text for that language, the label is left unchanged.
 */
using UnityEngine;
using System;
[Serializable]
public class LabelLanguageInfo
{
    public UILabel uiLabel;
    public string russian, english;
    public void ApplyRussianLanguage()
    {
        if (uiLabel == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(russian))
        {
            return;
        }
        uiLabel.text = russian;
    }
    public void ApplyEnglishLanguage()
    {
        if (uiLabel == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(english))
        {
            return;
        }
        uiLabel.text = english;
    }
}
