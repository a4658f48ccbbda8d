using UnityEngine;
using System;

public class LanguageTexts : MonoBehaviour
{
    public static LanguageTexts Instance;
    public LanguageText[] texts;

    private LanguageText tempText;

    void Awake()
    {
        Instance = this;
    }
    public string GetText(string _name)
    {
        tempText = GetTextByName(_name);
        if (tempText == null)
        {
            // Only logs; the following line still dereferences the null result and throws.
            Debug.LogError("Text With Name  " + _name + "  Dont Found");
        }
        // Any system language other than Russian falls back to English.
        if (Application.systemLanguage == SystemLanguage.Russian)
        {
            return tempText.russian;
        }
        return tempText.english;
    }
    LanguageText GetTextByName(string _name)
    {
        // Linear search returning the first match, so duplicate names shadow later entries.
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
