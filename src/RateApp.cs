/*
 * Localizes and shows the native rate-app dialog through the VoxelBusters RateMyApp plugin. On
 * first use Init fetches the plugin's settings object and the localized text holders once; each
 * TryRate call then reads their current texts, fills in the app name and pushes title, message and
 * button labels to the plugin before asking for a review. TextLocalizedExtended appends a fixed
 * suffix to a localized text.
 */
using System;

public static class RateApp
{
    const string PLACEHOLDER = "%@";
    const string RateApp_Title = "RateApp_Title";
    const string RateApp_Message = "RateApp_Message";
    const string RateApp_RateButton = "RateApp_RateButton";
    const string RateApp_DelayButton = "RateApp_DelayButton";
    const string RateApp_CancelButton = "RateApp_CancelButton";
    const string App_Name = "App_Name";

    static bool init;
    static Text_Localized titleText;
    static Text_Localized messageText;
    static Text_Localized rateButtonText;
    static Text_Localized remindLaterButtonText;
    static Text_Localized dontAskButtonText;
    static Text_Localized appName;
    static VoxelBusters.NativePlugins.RateMyApp.Settings settings;

    public static void RateNow()
    {
        NPBinding.Utility.RateMyApp.OnPressingRateMyApp();
    }

    public static void TryRate()
    {
        SetRateDialogueForLanguage();
        NPBinding.Utility.RateMyApp.AskForReview();
    }

    /// <summary>
    /// Texts are read on every call rather than kept as strings, so the dialog follows the current
    /// language.
    /// </summary>
    static void SetRateDialogueForLanguage()
    {
        Init();

        // Button names go in the order rate, remind later, don't ask.
        var buttons = new string[3];

        settings.Title = titleText.GetText();
        settings.Message = SetAppName(messageText.GetText());
        settings.RateItButtonText = SetAppName(rateButtonText.GetText());
        buttons[0] = settings.RateItButtonText;
        settings.RemindMeLaterButtonText = remindLaterButtonText.GetText();
        buttons[1] = settings.RemindMeLaterButtonText;
        settings.DontAskButtonText = dontAskButtonText.GetText();
        buttons[2] = settings.DontAskButtonText;

        NPBinding.Utility.RateMyApp.SetButtonNames(buttons);
    }

    static void Init()
    {
        if (init)
        {
            return;
        }

        init = true;

        // Only the settings object and the text holders are kept; their strings are read later,
        // each time the dialog is set up.
        settings = NPBinding.Utility.RateMyApp.RateMyAppSettings;

        titleText = GeneralTranslationHolder.I.GetText(RateApp_Title);

        messageText = GeneralTranslationHolder.I.GetText(RateApp_Message);

        rateButtonText = GeneralTranslationHolder.I.GetText(RateApp_RateButton);

        remindLaterButtonText = GeneralTranslationHolder.I.GetText(RateApp_DelayButton);

        dontAskButtonText = GeneralTranslationHolder.I.GetText(RateApp_CancelButton);

        appName = GeneralTranslationHolder.I.GetText(App_Name);
    }

    /// <summary>
    /// Replaces every %@ with the current localized app name.
    /// </summary>
    static string SetAppName(string text)
    {
        return text.Replace(PLACEHOLDER, appName.GetText());
    }
}

public class TextLocalizedExtended : Text_Localized
{
    Text_Localized localizedText;
    string additionalText;

    public TextLocalizedExtended(string identifier, string additionalText)
    {
        localizedText = GeneralTranslationHolder.I.GetText(identifier);
        this.additionalText = additionalText;
    }
    /// <summary>
    /// Rebuilt on each call, so the localized part follows language changes while the suffix stays
    /// fixed.
    /// </summary>
    public override string GetText()
    {
        return localizedText.GetText() + additionalText;
    }
}
