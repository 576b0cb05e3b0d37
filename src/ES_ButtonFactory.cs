/*
 * Works out cell heights for channel elements and builds decision-button data that carries those
 * heights. ES_ContentUpdater keeps static measures per element type, so every scroller shares
 * them. Layout-only measures hold a fixed height. Text measures hold a cached TextGenerator, its
 * settings for the available width, and the vertical insets around the text. Each type must be
 * measured once before its heights can be read; a read for an unmeasured type returns -1.
 * ES_ButtonFactory measures a button the first time it needs a height and then reads from the
 * cache.
 */
using UnityEngine;
using UnityEngine.Events;
using Ralrenix;
using System.Collections.Generic;

public class ES_ButtonFactory {

    private Rect scrollerRect;

    public ES_ButtonFactory(Rect scrollerRect) {
        this.scrollerRect = scrollerRect;
    }

    /// <summary>
    /// Reads the localized text and looks up its height, measuring the given button first if
    /// needed. Index, decision and selectState are left at neutral values for the caller to set.
    /// </summary>
    public ES_Decision_Button.ButtonVO CreateDecisionButton(Text_Localized buttonText, ES_Message.Style style,
        UnityAction clickAction, ES_Decision_Button button) {

        string text = buttonText.GetText();

        float height = ES_ContentUpdater.GetHeightForTypeAndText(ES_ScrollerController.ChannelElementTypes.DecisionButton, style, text);
        // A result of -1 means the DecisionButton type has no measure yet. Measuring it from this
        // button fills the cache, so only the first call pays for it.
        if (height == -1) {
            ES_ContentUpdater.GenerateMeasureForDecisionButton(scrollerRect.width, button);
            height = ES_ContentUpdater.GetHeightForTypeAndText(ES_ScrollerController.ChannelElementTypes.DecisionButton, style, text);
        }

        return new ES_Decision_Button.ButtonVO() {
            index = 0,
            selectState = ES_Decision_Button.ButtonState.undefined,
            textContainer = buttonText,
            style = style,
            decision = null,
            cellHeight = height,
            clickAction = clickAction
        };
    }

    
}

public static class ES_ContentUpdater {

    /// <summary>
    /// Dictionary.Add throws an ArgumentException when a type is measured twice, so each
    /// GenerateMeasure method may run only once per type for the whole program.
    /// </summary>
    private static Dictionary<ES_ScrollerController.ChannelElementTypes, TextMeasures> textMeasuresByType = new Dictionary<ES_ScrollerController.ChannelElementTypes, TextMeasures>();
    private static Dictionary<ES_ScrollerController.ChannelElementTypes, Measures> measuresByType = new Dictionary<ES_ScrollerController.ChannelElementTypes, Measures>();


    private const int MAXTEXTLINECOUNT = 10;

    /// <summary>
    /// For decision buttons, this value is taken off the width used to wrap the text and added to
    /// the measured text height.
    /// </summary>
    private const int GLOBALWIDTHTOLERANCEFORCALCULATION = 15;


    /// <summary>
    /// The cell view must be an ES_Spacing; otherwise the cast gives null and SetContent cannot be
    /// called. The same object is returned after its content is set.
    /// </summary>
    public static EnhancedUI.EnhancedScroller.EnhancedScrollerCellView UpdateContent(ES_ScrollerController.ViewTypeContainer current,
        EnhancedUI.EnhancedScroller.EnhancedScrollerCellView cellView) {

        var space = cellView as ES_Spacing;
        space.SetContent(current.vo);

        return cellView;
    }

    public static float GetHeightForType(ES_ScrollerController.ChannelElementTypes type) {
        // For layout-only types, the stored value is the whole cell height.
        if (!measuresByType.ContainsKey(type)) { return -1; }

        return measuresByType[type].textHeightOffsetNormal;
    }

    public static float GetHeightForTypeAndText(ES_ScrollerController.ChannelElementTypes type, ES_Message.Style style, string text) {
        if (!textMeasuresByType.ContainsKey(type)) { return -1; }

        var result = textMeasuresByType[type];
        // The style's font settings are written into the cached settings, so they stay in place
        // after the call until the next style overwrites them.
        result.textSettings.fontStyle = style.fontStyle;
        result.textSettings.fontSize = style.fontSize;
        result.textSettings.lineSpacing = style.lineSpacing;

        // The cached generator wraps the text at the settings width and returns the height it
        // would need.
        float textHeight = result.cachedGenerator.GetPreferredHeight(text, result.textSettings);

        HandleSpecial(ref textHeight, type);

        // Example: with a text height of 48 and insets of 20, a DecisionButton gives 48 + 15 + 20
        // = 83, while a Message gives 68.
        return textHeight + result.textHeightOffsetNormal;
    }

    private static void HandleSpecial(ref float height, ES_ScrollerController.ChannelElementTypes type) {
        switch (type) {
            case ES_ScrollerController.ChannelElementTypes.DecisionButton:
                height += GLOBALWIDTHTOLERANCEFORCALCULATION;
                break;
            default:
                break;
        }
    }

    public static void GenerateMeasureForMessage(float scrollerWidth, ES_Message message) {

        var messageMeasure = CreateTextMeasures(scrollerWidth, message);

        textMeasuresByType.Add(ES_ScrollerController.ChannelElementTypes.Message, messageMeasure);
    }

    public static void GenerateMeasureForBusy(ES_Busy busy) {
        // The busy cell has no text, so its height is simply the prefab's rect height.
        Measures busyMeasure = new Measures() {
            textHeightOffsetNormal = busy.GetComponent<RectTransform>().rect.height
        };

        measuresByType.Add(ES_ScrollerController.ChannelElementTypes.Busy, busyMeasure);
    }

    public static void GenerateMeasureForDebug(float scrollerWidth, ES_Message message, ES_ScrollerController.ChannelElementTypes type) {

        var messageMeasure = CreateTextMeasures(scrollerWidth, message);

        textMeasuresByType.Add(type, messageMeasure);

    }

    private static TextMeasures CreateTextMeasures(float scrollerWidth, ES_Message message) {
        var textRect = message.textObj.GetComponent<RectTransform>();

        // offsetMin.x minus offsetMax.x is the left inset plus the right inset. Example: width 600
        // with offsets 20 and -20 leaves 560 for the text.
        scrollerWidth = scrollerWidth - (textRect.offsetMin.x - textRect.offsetMax.x);

        return new TextMeasures() {
            cachedGenerator = message.Generator,
            textSettings = message.textGenSettings(scrollerWidth),
            textHeightOffsetNormal = textRect.offsetMin.y - textRect.offsetMax.y
        };
    }

    public static void GenerateMeasureForSpacing(ES_ScrollerController.ChannelElementTypes type) {

        Measures measure = new Measures() {
            textHeightOffsetNormal = 12f
        };

        measuresByType.Add(type, measure);

    }

    public static void GenerateMeasureForDecisionButton(float scrollerWidth, ES_Decision_Button es_DecisionButton) {

        var firstChildRect = es_DecisionButton.transform.GetChild(0).GetComponent<RectTransform>();
        // The passed width is replaced by the width of the button's first child, so the button's
        // own layout decides where its text wraps.
        scrollerWidth = firstChildRect.rect.width;

        RectTransform textRect = es_DecisionButton.textObj.GetComponent<RectTransform>();
        scrollerWidth = scrollerWidth - (textRect.offsetMin.x - textRect.offsetMax.x);

        var _measure = new TextMeasures() {
            cachedGenerator = es_DecisionButton.Generator,
            textSettings = es_DecisionButton.textGenSettings(scrollerWidth - GLOBALWIDTHTOLERANCEFORCALCULATION),
            textHeightOffsetNormal = textRect.offsetMin.y - textRect.offsetMax.y
        };
        textMeasuresByType.Add(ES_ScrollerController.ChannelElementTypes.DecisionButton, _measure);
    }

    private static TextMeasures GetMessageMeasures(ES_ScrollerController.ChannelElementTypes type, ES_Message cellViewPrefab) {

        if (!textMeasuresByType.ContainsKey(type)) {
            float scrollerWidth = 0;

            TextMeasures _tMeasure = CreateTextMeasures(scrollerWidth, cellViewPrefab);
            
            textMeasuresByType.Add(type, _tMeasure);

            return _tMeasure;
        }

        return textMeasuresByType[type];
    }

    public class Measures {
        /// <summary>
        /// Added to the measured text height for text types, or used as the whole cell height for
        /// layout-only types.
        /// </summary>
        public float textHeightOffsetNormal;
        public float textHeightOffsetSmall;
    }

    public class TextMeasures : Measures {
        public TextGenerator cachedGenerator;
        /// <summary>
        /// The generator and settings are shared by every height query for the type.
        /// </summary>
        public TextGenerationSettings textSettings;
    }
}
