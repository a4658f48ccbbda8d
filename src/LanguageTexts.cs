/*
 * Localizes the UI by the device's system language, using Russian if the system language is
 * Russian and English for any other language. At Start it writes the chosen variant into each
 * registered label and sprite, while GetText looks up named strings on demand. Awake sets the
 * static Instance before any Start runs, so other scripts can call GetText from their own Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LanguageTexts : MonoBehaviour
{
    public static LanguageTexts Instance;
    public LanguageText[] texts;
    public List<LabelLanguageInfo> labelInfos = new List<LabelLanguageInfo>();
    public List<SpriteLanguageInfo> spriteInfos = new List<SpriteLanguageInfo>();

    private LanguageText tempText;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        bool isRussian = Application.systemLanguage == SystemLanguage.Russian;
        foreach (LabelLanguageInfo info in labelInfos)
        {
            if (isRussian)
            {
                info.ApplyRussianLanguage();
            }
            else
            {
                info.ApplyEnglishLanguage();
            }
        }
        foreach (SpriteLanguageInfo info in spriteInfos)
        {
            if (isRussian)
            {
                info.ApplyRussianLanguage();
            }
            else
            {
                info.ApplyEnglishLanguage();
            }
        }
    }
    public string GetText(string _name)
    {
        tempText = GetTextByName(_name);
        if (tempText == null)
        {
            Debug.LogError("Text With Name  " + _name + "  Dont Found");
            // A missing name logs an error and returns an empty string rather than null.
            return "";
        }
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            return tempText.russian;
        }
        return tempText.english;
    }
    LanguageText GetTextByName(string _name)
    {
        // A linear search, so when names repeat, the first matching entry wins.
        for (int i = 0; i < texts.Length; i++)
        {
            if (texts[i].name == _name)
            {
                return texts[i];
            }
        }
        return null;
    }
}
[Serializable]
public class LanguageText
{
    public string name;
    public string english, russian;
}
