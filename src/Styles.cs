/*
 * Singleton that turns a style identifier, given as a string or as an ES_Message.MessageStyle
 * value, into one of the ES_Message.Style entries set in the inspector, and copies a style onto a
 * UI Text. String identifiers are first mapped to enum values, so both paths share one switch.
 * Every result gets this component's font size and line spacing.
 */
using UnityEngine;
using UnityEngine.UI;
using Ralrenix;

public class Styles : WonderSingleton<Styles> {
    /// <summary>
    /// GetStyle(string) recognises only these strings. MILITARYENTRY maps to
    /// MessageStyle.MILITARY_2_ENTRY rather than to a value of its own name.
    /// </summary>
    public const string MILITARY_1 = "military_1";
    public const string MILITARY_2 = "military_2";
    public const string MILITARY_SYSTEM = "military_system";
    public const string GRUENE = "gruene";
    public const string SCAVY = "scavy";
    public const string DICTATING_MACHINE = "dictating_machine";
    public const string HANNA = "hanna";
    public const string SYSTEM = "system";
    public const string MILITARYENTRY = "military_entry";

    [SerializeField]
    ES_Message.Style military1Style;
    [SerializeField]
    ES_Message.Style military2Style;
    [SerializeField]
    ES_Message.Style militarySystemStyle;
    [SerializeField]
    ES_Message.Style grueneStyle;
    [SerializeField]
    ES_Message.Style scavyStyle;
    [SerializeField]
    ES_Message.Style hannaStyle;
    [SerializeField]
    ES_Message.Style systemStyle;
    [SerializeField]
    ES_Message.Style dictatingMachineStyle;
    [SerializeField]
    ES_Message.Style militaryChannelEntry;

    /// <summary>
    /// Applied to every returned style, so the size and spacing stored on the individual styles
    /// never reach a caller.
    /// </summary>
    [SerializeField]
    int fontSize;
    [SerializeField]
    float lineSpacing;

    public ES_Message.Style GetStyle(ES_Message.MessageStyle style)
    {

        ES_Message.Style chosenStyle;
        switch (style)
        {
            case ES_Message.MessageStyle.MILITARY_1:
                chosenStyle = military1Style;
                break;
            case ES_Message.MessageStyle.MILITARY_2:
                chosenStyle = military2Style;
                break;
            case ES_Message.MessageStyle.MILITARY_SYSTEM:
                chosenStyle = militarySystemStyle;
                break;
            case ES_Message.MessageStyle.GRUENE:
                chosenStyle = grueneStyle;
                break;
            case ES_Message.MessageStyle.SCAVY:
                chosenStyle = scavyStyle;
                break;
            case ES_Message.MessageStyle.HANNA:
                chosenStyle = hannaStyle;
                break;
            case ES_Message.MessageStyle.SYSTEM:
                chosenStyle = systemStyle;
                break;
            case ES_Message.MessageStyle.DICTATING_MACHINE:
                chosenStyle = dictatingMachineStyle;
                break;
            case ES_Message.MessageStyle.MILITARY_2_ENTRY:
                chosenStyle = militaryChannelEntry;
                break;
            // An enum value with no case falls back to the style also used for HANNA and logs an
            // error.
            default:
                chosenStyle = hannaStyle;
                Debug.LogError("USING STYLE DEFAULT");
                break;
        }
        chosenStyle.fontSize = fontSize;
        chosenStyle.lineSpacing = lineSpacing;
        return chosenStyle;
    }

    /// <summary>
    /// Each recognised string is translated to its enum value and passed to the enum overload,
    /// which does the actual lookup.
    /// </summary>
    public ES_Message.Style GetStyle(string styleIdentifier)
    {
        switch (styleIdentifier)
        {
            case MILITARY_1:
                return GetStyle(ES_Message.MessageStyle.MILITARY_1);
            case MILITARY_2:
                return GetStyle(ES_Message.MessageStyle.MILITARY_2);
            case HANNA:
                return GetStyle(ES_Message.MessageStyle.HANNA);
            case SYSTEM:
                return GetStyle(ES_Message.MessageStyle.SYSTEM);
            case MILITARY_SYSTEM:
                return GetStyle(ES_Message.MessageStyle.MILITARY_SYSTEM);
            case SCAVY:
                return GetStyle(ES_Message.MessageStyle.SCAVY);
            case GRUENE:
                return GetStyle(ES_Message.MessageStyle.GRUENE);
            case DICTATING_MACHINE:
                return GetStyle(ES_Message.MessageStyle.DICTATING_MACHINE);
            case MILITARYENTRY:
                return GetStyle(ES_Message.MessageStyle.MILITARY_2_ENTRY);
        }
        // An unknown identifier, or null, matches no case and gets the same fallback style as the
        // enum default branch, but without the error log.
        return GetStyle(ES_Message.MessageStyle.HANNA);
    }

    public static void ApplyStyle(Text text, ES_Message.MessageStyle style)
    {
        ApplyStyle(text, I.GetStyle(style));
    }

    /// <summary>
    /// Copies font, colour, size, font style and line spacing. Other Text settings, such as
    /// alignment, are left as they are.
    /// </summary>
    public static void ApplyStyle(Text text, ES_Message.Style style)
    {
        text.font = style.font;
        text.color = style.color;
        text.fontSize = style.fontSize;
        text.fontStyle = style.fontStyle;
        text.lineSpacing = style.lineSpacing;
    }
}
