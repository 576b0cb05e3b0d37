/*
 * Holds debug flags in one eagerly created instance, I, and writes each flag to PlayerPrefs as 1
 * or 0 when it is set. autoSkipDowntime and maxDowntimeOf60Secs are also cached in fields loaded
 * by the constructor; the showErrors and showInfo setters notify their callbacks after storing.
 * ToString packs these flags with purchase, language and treason state into one line.
 */
using System;
using UnityEngine;

public class Debug_Settings
{
    public static readonly Debug_Settings I = new Debug_Settings();

    public bool autoSkipWaiting
    {
        get { return false; }
        set { PlayerPrefs.SetInt("autoSkip", value ? 1 : 0); }
    }
    public bool autoSkipDowntime
    {
        get { return _autoSkipDowntime; }
        set { _autoSkipDowntime = value; PlayerPrefs.SetInt("autoSkipDowntime", value ? 1 : 0); }
    }
    public bool showErrors
    {
        get { return false; }
        set { PlayerPrefs.SetInt("showErros", value ? 1 : 0); if (onShowErrorChange != null) { onShowErrorChange(); } }
    }
    public bool showInfo
    {
        get { return false; }
        set { PlayerPrefs.SetInt("showInfo", value ? 1 : 0); if (onShowInfoChange != null) { onShowInfoChange(); } }
    }
    public bool maxDowntimeOf60Secs
    {
        get { return _maxDowntimeOf60Secs; }
        set { _maxDowntimeOf60Secs = value; PlayerPrefs.SetInt("maxDowntimeOf60Secs", value ? 1 : 0); }
    }

    public bool showDetailedDebugLogs
    {
        get { return false; }
        set { PlayerPrefs.SetInt("showDetailedLogs", value ? 1 : 0); }
    }

    public override string ToString()
    {
        // Each flag becomes t or f, joined with |, e.g.
        // skipLines:f|shortDowntimes:t|skipDowntimes:f|...; purchase, language and treason fall
        // back to f, the default language and f while their singletons are null.
        return "skipLines:" + (autoSkipWaiting ? "t" : "f") +
            "|shortDowntimes:" + (maxDowntimeOf60Secs ? "t" : "f") +
            "|skipDowntimes:" + (autoSkipDowntime ? "t" : "f") +
            "|purchase:" + (IAPController.I == null ? "f" : IAPController.I.IsFullStoryPurchased() ? "t" : "f") +
            "|language:" + (LanguageManager.I == null ? Supported_Languages.DEFAULTLANGUAGE : LanguageManager.I.CurrentLanguageName) +
            "|treason:" + (Savegame.I == null ? "f" : Savegame.I.commitedTreason == 1 ? "t" : "f");
    }


    bool _autoSkipDowntime;
    bool _maxDowntimeOf60Secs;

    public Action onShowErrorChange;
    public Action onShowInfoChange;

    public Debug_Settings()
    {
        // A missing key reads as 0, so both flags start false on first run.
        _autoSkipDowntime = PlayerPrefs.GetInt("autoSkipDowntime") == 1;
        _maxDowntimeOf60Secs = PlayerPrefs.GetInt("maxDowntimeOf60Secs") == 1;
    }
}
