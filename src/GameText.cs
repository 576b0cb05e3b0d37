/*
 * Maps the eight supported languages between SystemLanguage values, lowercase names and short
 * identifiers, returning MISSING for anything unknown, and defines Text_Container, a base for text
 * whose content comes from GetText and is pushed into a bound UI Text. A container re-renders
 * whenever LanguageManager raises onRefreshTranslations, from SetText until RemoveText.
 */
using System.Collections.Generic;
using UnityEngine;

// Handling Languages
public static class Supported_Languages
{
    public const string MISSING = "-missing-";
    public const string FALLBACK = "fallback";

    /// <summary>
    /// Each holder registers itself in all three lookups as it is built, so filling the languages
    /// array fills the dictionaries.
    /// </summary>
    class LanguageHolder
    {
        public SystemLanguage language;
        public string name;
        public string identifier;
        public LanguageHolder(SystemLanguage language, string name, string identifier)
        {
            this.language = language;
            this.identifier = identifier;
            this.name = name;

            languageHolderByIdentifier.Add(identifier, this);
            languageHolderByLanguage.Add(language, this);
            languageHolderByName.Add(name, this);
        }
    }

    /// <summary>
    /// These dictionaries are declared before the languages array, so static initialization creates
    /// them before the holders' constructors add to them; a duplicate name, identifier or language
    /// would throw during type initialization.
    /// </summary>
    private static Dictionary<string, LanguageHolder> languageHolderByIdentifier = new Dictionary<string, LanguageHolder>();
    private static Dictionary<SystemLanguage, LanguageHolder> languageHolderByLanguage = new Dictionary<SystemLanguage, LanguageHolder>();
    private static Dictionary<string, LanguageHolder> languageHolderByName = new Dictionary<string, LanguageHolder>();

    private static LanguageHolder[] languages = new LanguageHolder[8] {
        new LanguageHolder(SystemLanguage.German, "german", "de"),
        new LanguageHolder(SystemLanguage.English, "english", "en"),
        new LanguageHolder(SystemLanguage.Spanish, "spanish", "es"),
        new LanguageHolder(SystemLanguage.French, "french", "fr"),
        new LanguageHolder(SystemLanguage.Chinese, "chinese", "cn"),
        new LanguageHolder(SystemLanguage.Italian, "italian", "it"),
        new LanguageHolder(SystemLanguage.Japanese, "japanese", "ja"),
        new LanguageHolder(SystemLanguage.Russian, "russian", "ru"),
    };

    public static string GERMAN { get { return GetLanguageName(SystemLanguage.German); } }
    public static string ENGLISH { get { return GetLanguageName(SystemLanguage.English); } }

    public static string DEFAULTLANGUAGE { get { return ENGLISH; } }

    /// <summary>
    /// Names come back in array order, starting with german.
    /// </summary>
    public static string[] GetAllLanguageNames()
    {
        List<string> names = new List<string>();

        foreach (var item in languages)
        {
            names.Add(item.name);
        }

        return names.ToArray();
    }

    public static string GetLanguageName(SystemLanguage language)
    {
        if (languageHolderByLanguage.ContainsKey(language))
        {
            return languageHolderByLanguage[language].name;
        }

        return MISSING;
    }

    /// <summary>
    /// Name and identifier lookups lowercase their input, so English and ENGLISH both match;
    /// SystemLanguage lookups need no such step.
    /// </summary>
    public static bool LanguageNameSupported(string language)
    {
        language = language.ToLower();

        return languageHolderByName.ContainsKey(language);
    }

    public static string GetLanguageIdentifier(string languageName)
    {
        languageName = languageName.ToLower();

        if (languageHolderByName.ContainsKey(languageName))
        {
            return languageHolderByName[languageName].identifier;
        }

        return MISSING;
    }

    public static string GetLanguageIdentifier(SystemLanguage language)
    {
        if (languageHolderByLanguage.ContainsKey(language))
        {
            return languageHolderByLanguage[language].identifier;
        }

        return MISSING;
    }

    public static string GetLanguageName(string languageIdentifier)
    {
        languageIdentifier = languageIdentifier.ToLower();

        if (languageHolderByIdentifier.ContainsKey(languageIdentifier))
        {
            return languageHolderByIdentifier[languageIdentifier].name;
        }

        return MISSING;
    }
}

public abstract class Text_Container
{
    public event System.Action OnTextChanged;

    protected UnityEngine.UI.Text text;

    public bool UpperCase { get; set; }

    /// <summary>
    /// Binds the UI text, subscribes Refresh to translation refreshes and renders the current text
    /// at once.
    /// </summary>
    public void SetText(UnityEngine.UI.Text text)
    {
        this.text = text;
        LanguageManager.I.onRefreshTranslations += Refresh;
        Refresh();
    }

    /// <summary>
    /// Does nothing while no text is bound; otherwise writes GetText to the label, then raises
    /// OnTextChanged.
    /// </summary>
    protected void Refresh()
    {
        if (text == null)
        {
            return;
        }

        text.text = GetText();

        if (OnTextChanged != null)
        {
            OnTextChanged.Invoke();
        }
    }

    /// <summary>
    /// Unbinding first makes any later Refresh a no-op; the unsubscribe is skipped when
    /// LanguageManager no longer exists.
    /// </summary>
    public void RemoveText()
    {
        text = null;

        if (LanguageManager.I != null)
        {
            LanguageManager.I.onRefreshTranslations -= Refresh;
        }
    }

    public abstract string GetText();
}
