using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Text_Localized : Text_Container
{
    Dictionary<string, string> lineByLanguage = new Dictionary<string, string>();
    public static System.Action<string> onTextError;

    /// <summary>
    /// for debugging. shows longest string compared to the other ones to set the size for the storage of the string
    /// </summary>
    public static int longestLine = 0;

    public Text_Localized()
    {

    }
    public Text_Localized(Text text)
    {
        this.SetText(text);
    }

    public bool IsEmpty()
    {
        if (lineByLanguage == null) return true;
        if (lineByLanguage.ContainsKey(LanguageManager.I.CurrentLanguageName)) return false;
        if (lineByLanguage.ContainsKey(Supported_Languages.DEFAULTLANGUAGE)) return false;
        return true;
    }

    /// <summary>
    /// Checks if the text is available in the current language and returns it. External intertups (colors) of the text with '|' have to be seperated in the next step.
    /// </summary>
    public override string GetText()
    {
        var line = string.Empty;
        if (lineByLanguage != null)
        {
            if (lineByLanguage.ContainsKey(LanguageManager.I.CurrentLanguageName))
            {
                line = lineByLanguage[LanguageManager.I.CurrentLanguageName];
            }
            else if (lineByLanguage.ContainsKey(Supported_Languages.DEFAULTLANGUAGE))
            {
                line = lineByLanguage[Supported_Languages.DEFAULTLANGUAGE];
            }
            else if (lineByLanguage.ContainsKey(Supported_Languages.FALLBACK)){
                line = lineByLanguage[Supported_Languages.FALLBACK];
            } else {
				line = Supported_Languages.MISSING;
			}
        }
        else
        {
            Debug.LogError("Text Management: A Text is missing!");
            if (onTextError != null) onTextError("Text Management: A Text is missing!");
            line = Supported_Languages.MISSING;
        }
        if (this.UpperCase)
            line = line.ToUpper();

        return line;
    }

    public void AddLanguageText(string language, string text)
    {
        if (lineByLanguage.ContainsKey(language))
        {
            if (onTextError != null) onTextError("Text Management: Trying to add Text " + text + " for " + language + ", but there was allready added a string: " + lineByLanguage[language]);
            Debug.LogError("Text Management: Trying to add Text " + text + " for " + language + ", but there was allready added a string: " + lineByLanguage[language]);
            return;
        }
        if (text.Length > longestLine)
        {
            longestLine = text.Length;
        }
        lineByLanguage.Add(language, text);
    }
}
