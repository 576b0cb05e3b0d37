/*
 * Keeps every localized text under a string identifier in one static instance. Construction first
 * reads the identifier list, one key per line. It then subscribes to language changes and loads
 * the current language, whose file lines are paired with the keys by position. Each language is
 * loaded at most once per instance, and Reset builds a fresh instance that reloads everything.
 * LoadGeneralStrings parses column-based lines, mapping columns to languages from the first line
 * that carries supported language names.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;

public class GeneralTranslationHolder : IResetable
{
    /// <summary>
    /// Created during type initialization, so LanguageManager.I must already be usable on first
    /// access to I.
    /// </summary>
    static GeneralTranslationHolder _i = new GeneralTranslationHolder();
    public static GeneralTranslationHolder I { get { return _i; } }

    /// <summary>
    /// Column meanings for LoadGeneralStrings; german, english and language columns all carry
    /// translated text.
    /// </summary>
    enum Components { empty = 0, fallbackIdentifier = 1, identifier = 2, maxCharCount = 3, german = 4, english = 5, language = 6 }


    private readonly Dictionary<string, Text_Localized> textsByIdentifier = new Dictionary<string, Text_Localized>();
    public Dictionary<int, string> LanguagesFound { get { return languageByColumn; } }

    /// <summary>
    /// Newline-separated diagnostics filled by LoadGeneralStrings: identifiers met twice, and texts
    /// of lines that had no identifier.
    /// </summary>
    string allDoubledKeys = string.Empty, allLinesWithoutKeys = string.Empty;
    public string allMissingKeys;
    private Dictionary<int, string> languageByColumn = new Dictionary<int, string>();

    List<string> languagesLoaded = new List<string>();

    public GeneralTranslationHolder()
    {
        LoadTranslationIdentifier();

        LanguageManager.I.onLanguageChange += LoadTranslationStringsForLanguage;
        LoadTranslationStringsForLanguage(LanguageManager.I.CurrentLanguageName);
    }

    private bool IsComponentLanguage(Components component)
    {
        return component == Components.german || component == Components.english || component == Components.language;
    }

    ~GeneralTranslationHolder()
    {
        LanguageManager.I.onLanguageChange -= LoadTranslationStringsForLanguage;
    }

    public void LoadTranslationIdentifier()
    {
        FileManagement.TextfileHolder text = FileManagement.LoadTextAsset("Translations", "id", ".txt");
        StringReader reader = new StringReader(text.content);
        string key = string.Empty; 
        do
        {
            key = reader.ReadLine();
            if (key == null) break;
            // Duplicate keys are made unique by appending "x" until free, e.g. a second "title"
            // becomes "titlex" and a third "titlexx"; language lines still pair with them by
            // position.
            while (textsByIdentifier.ContainsKey(key)) { key += "x"; }
            Text_Localized textLoc = new Text_Localized();
            // The key itself is the fallback text, so an untranslated entry shows its identifier.
            textLoc.AddLanguageText(Supported_Languages.FALLBACK, key);
            textsByIdentifier.Add(key, textLoc);
        }
        while (key != null);

    }

    public void LoadTranslationStringsForLanguage(string languageName)
    {
        // Prevents repeated language changes from adding the same language twice, which
        // AddLanguageText would report as an error.
        if (languagesLoaded.Contains(languageName)) return;
        var text = FileManagement.LoadTextAsset("Translations", languageName, ".txt");

        // When no file is found the language is not marked loaded, so it is tried again on the
        // next change.
        if (text != null)
        {
            StringReader reader = new StringReader(text.content);
            LoadTranslationStringsForLanguage(reader, languageName);
        }
    }

    public void LoadTranslationStringsForLanguage(StringReader reader, string languageName)
    {
        if (languagesLoaded.Contains(languageName)) return;

        var line = string.Empty;
        // Pairs line N of the language file with the Nth entry in the dictionary's enumeration
        // order; once the file runs out, the remaining entries get nothing.
        foreach (var item in textsByIdentifier)
        {
            line = reader.ReadLine();
            if (line == null) continue;
            // Blank or one-character lines are skipped, but their entry still uses up the line, so
            // that key keeps only its fallback text.
            if (line.Length <= 1) continue;
            // Turns the two characters backslash and n into a real line break.
            line = line.Replace("\\n", "\n");
            item.Value.AddLanguageText(languageName, line);
        }
        languagesLoaded.Add(languageName);
    }

    public Text_Localized GetText(string identifier)
    {
        if (textsByIdentifier.ContainsKey(identifier) == false)
        {
            // Each miss appends to allMissingKeys and returns a new empty Text_Localized that is
            // not stored, so repeated lookups of the same key are recorded each time and its
            // GetText yields MISSING.
            allMissingKeys += "\n" + identifier;
            return new Text_Localized();
        }
        return textsByIdentifier[identifier];
    }

    public TextLocalizedExtended GetText(string identifier, string additionalText)
    {
        return new TextLocalizedExtended(identifier, additionalText);
    }


    void LoadGeneralStrings(FileManagement.TextfileHolder text, Components[] components)
    {
        StringReader reader = new StringReader(text.content);
        
        bool wasFilledBefore = false;
        string line = string.Empty;

        do
        {
            line = reader.ReadLine();
            // Taken per line, so only the first line that registers a language column fills
            // languageByColumn.
            wasFilledBefore = languageByColumn.Count > 0;
            // A null from the end of input also lands here; continue jumps to the while test,
            // which then ends the loop.
            if (string.IsNullOrEmpty(line))
            {
                // empty or equal to whitespaces
                continue;
            }

            line = line.Replace("\\n", "\n");
            string fallbackIdentifier = string.Empty, foundIdentifier = string.Empty;

            // Save the texts for the different languages with their corresponding language names for easier access
            Text_Localized translation = new Text_Localized();

            // interpret all parts of a single line independently
            for (int i = 0; i < components.Length; i++)
            {
                var component = components[i];
                // returns null when the line has reached it's end
                var str = Story_StringReadingHelper.CutOffSubstring(ref line);

                if (string.IsNullOrEmpty(str))
                {
                    continue;
                }

                // is the key for this language valid and supported
                if (!wasFilledBefore && Supported_Languages.LanguageNameSupported(str))
                {
                    // if this is the first line we read we store the identified string in the column->key->string dictionary
                    languageByColumn.Add(i, str.ToLower());
                }
                
                switch (component)
                {
                    case Components.empty:
                        break;
                    case Components.fallbackIdentifier:
                        fallbackIdentifier = str;
                        break;
                    case Components.identifier:
                        foundIdentifier = str;
                        break;
                    case Components.maxCharCount:
                        break;
                    case Components.german:
                    case Components.english:
                    case Components.language:
                        // The column must have been registered from the header line, otherwise
                        // this lookup throws KeyNotFoundException.
                        translation.AddLanguageText(languageByColumn[i], str);
                        break;
                    default:
                        break;
                }
            }


            // if there was no identifier in the line
            if (string.IsNullOrEmpty(foundIdentifier))
            {
                // The identifier column is used when present; the fallback column only when it is
                // empty.
                foundIdentifier = fallbackIdentifier;
            }
            if (string.IsNullOrEmpty(foundIdentifier))
            {
                if (translation.IsEmpty()) continue;
                allLinesWithoutKeys += "\n" + translation.GetText();
            }
            else if (textsByIdentifier.ContainsKey(foundIdentifier))
            {
                if (translation.IsEmpty()) continue;
                // The first text for a key is kept; later lines only record the key.
                allDoubledKeys += "\n" + foundIdentifier;
            }
            else
            {
                textsByIdentifier.Add(foundIdentifier, translation);
            }
        } while (line != null);
    }

    public void SaveInitialState()
    {

    }

    public void Reset()
    {
        LanguageManager.I.onLanguageChange -= LoadTranslationStringsForLanguage;
        // The new instance's constructor subscribes its own handler and reloads the files; the old
        // instance is only unsubscribed.
        _i = new GeneralTranslationHolder();
    }
}
