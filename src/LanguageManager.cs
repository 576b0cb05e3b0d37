/*
 * Holds the current language name, picks it on first run from the device language and saves it in
 * PlayerPrefs, and lets callers switch it. A switch is saved, sent to the watch communication
 * manager and then announced through two events so listeners can update their text.
 */
using System;
using UnityEngine;

public class LanguageManager
{
	private const string LANGUAGE = "language";

	public static readonly LanguageManager I = new LanguageManager ();

	public event Action<string> onLanguageChange;
	public event Action onRefreshTranslations;
	
	private string currentLanguageName = Supported_Languages.DEFAULTLANGUAGE;
	public string CurrentLanguageName {
		get {
			return currentLanguageName;
		}
	}

	/// <summary>
	/// Uses the saved name when one exists. Otherwise every Chinese variant maps to one Chinese
	/// name, a name equal to "-missing-" falls back to the default, and the result is saved so
	/// later runs skip this step.
	/// </summary>
	public LanguageManager ()	// Singleton. No one else constructs this!
	{
		if (PlayerPrefs.HasKey(LANGUAGE)) {
			currentLanguageName = PlayerPrefs.GetString (LANGUAGE);
		}
		else {
			switch (Application.systemLanguage) {
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
			case SystemLanguage.ChineseTraditional:
				currentLanguageName = Supported_Languages.GetLanguageName (SystemLanguage.Chinese);
				break;
			default:
				string language = Supported_Languages.GetLanguageName (Application.systemLanguage);
				if (language.Equals (Supported_Languages.MISSING)) {
					language = Supported_Languages.DEFAULTLANGUAGE;
				}
				currentLanguageName = language;
				break;
			}
			PlayerPrefs.SetString (LANGUAGE, currentLanguageName);
			UnityEngine.Debug.Log ("Startup language on first run: " + currentLanguageName);
		}
	}

	public void ChangeLanguage(string newLanguageName) {
		// Returns early on the same name, so no save or event happens for a no-op.
		if (currentLanguageName == newLanguageName) {
			return;
		}
		currentLanguageName = newLanguageName;

		UnityEngine.Debug.Log ("Changing language to: " + currentLanguageName);

		PlayerPrefs.SetString(LANGUAGE, currentLanguageName);

		WonderSingleton<WatchCommunicationManager>.I.SendNewOptionSetup();

		if (onLanguageChange != null) {
			onLanguageChange (currentLanguageName);
		}
		if (onRefreshTranslations != null) {
			onRefreshTranslations ();
		}
	}
}
