/*
 * Feeds an EnhancedScroller with one message list per location. Each location identifier gets its
 * own ScrollAreaContent, created on first use with a localized greeting, and only the current
 * location's list is shown. The public add methods build view containers (messages through
 * ES_MessageFactory, buttons through ES_ButtonFactory, spacing and busy cells directly), switch to
 * the target location, append the container and reload. As the scroller's delegate, the class
 * supplies cell counts, cell sizes and recycled views chosen by container type. Init must run
 * before any add call, and nothing is drawn until Load is set true.
 */
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.Events;

public class ES_LocationScrollerController : MonoBehaviour, IEnhancedScrollerDelegate, I_GUIContentManagerBasics, IResetable
{
    private const string CONNECTIONESTABLISHED = "MilitaryChannel_NewChannelText";
    private const int AMOUNTOFLINES = 100;
    [SerializeField]
    private ES_LocationScroller scroller;
    [SerializeField]
    private ES_Message messagePrefab;
    [SerializeField]
    private ES_Busy busyPrefab;
    [SerializeField]
    private ES_Spacing spacingPrefab;
    [SerializeField]
    private ES_Decision_Button decisionButtonPrefab;
    /// <summary>
    /// One content list per location identifier. Entries are added here but never removed.
    /// </summary>
    private Dictionary<string, ScrollAreaContent> contentByLocation = new Dictionary<string, ScrollAreaContent>();
    private Rect scrollerRect;
    private Styles styles;
    private ES_MessageFactory messageFactory;
    private ES_ButtonFactory buttonFactory;
    private string identifier;
    private string currentLocation;
    private ES_Message.Style currentStyle;
    /// <summary>
    /// Content of the location on display. It stays null until a location is first requested, and
    /// until then the delegate reports zero cells.
    /// </summary>
    private ScrollAreaContent currentData = null;
    private bool _loaded;

    /// <summary>
    /// A new entry sets currentData before the greeting is added. The greeting's add path calls
    /// SwitchToLocation, which returns early because currentLocation was already set by the caller.
    /// AddData therefore depends on currentData already pointing at the new list.
    /// </summary>
    private ScrollAreaContent GetScrollAreaContent(string locationIdentifier)
    {
        if (!contentByLocation.ContainsKey(locationIdentifier))
        {
            contentByLocation.Add(locationIdentifier, new ScrollAreaContent());
            currentData = contentByLocation[locationIdentifier];
            AddStartContent(locationIdentifier);
        }
        return contentByLocation[locationIdentifier];
    }

    private void AddStartContent(string locationIdentifier)
    {
        // The current style is swapped in for the greeting only and restored afterwards, so later
        // messages keep whatever ChangeMessageStyle chose.
        ES_Message.Style previousStyle = currentStyle;
        currentStyle = WonderSingleton<Styles>.I.GetStyle(ES_Message.MessageStyle.MILITARY_2_ENTRY);
        Text_Localized text = GeneralTranslationHolder.I.GetText(CONNECTIONESTABLISHED);
        AddNewMessage(text, locationIdentifier, 0);
        currentStyle = previousStyle;
    }

    public class ScrollAreaContent
    {
        /// <summary>
        /// The list is pre-sized to 100 entries but still grows beyond that.
        /// </summary>
        public List<ES_ScrollerController.ViewTypeContainer> locations = new List<ES_ScrollerController.ViewTypeContainer>(AMOUNTOFLINES);
        /// <summary>
        /// Sum of the cell heights without spacing, kept in step with the list by AddData.
        /// </summary>
        public float totalHeight;
        /// <summary>
        /// Decides whether AddNewMessage inserts a spacing cell first.
        /// </summary>
        public ES_ScrollerController.ChannelElementTypes lastAddedElementType;
    }

    private bool AutoScrollingActive { get; set; }  

    /// <summary>
    /// Setting Load also sets auto-scrolling to the same value and triggers a reload. While it is
    /// false, ReloadData does nothing, so added items stay undrawn.
    /// </summary>
    public bool Load
    {
        get
        {
            return _loaded;
        }
        set
        {
            _loaded = value;
            AutoScrollingActive = value;
            ReloadData();
        }
    }

    public void Init(string identifier)
    {
        this.identifier = identifier;

        styles = WonderSingleton<Styles>.I;
        currentStyle = styles.GetStyle(ES_Message.MessageStyle.HANNA);

        // The rect must be measured before the factories are built, because the button factory and
        // later message measurements use its width.
        CalculateScrollerRectSize();
        messageFactory = new ES_MessageFactory(messagePrefab);
        buttonFactory = new ES_ButtonFactory(scrollerRect);
        scroller.Delegate = this;
    }

    void CalculateScrollerRectSize()
    {
        // Forcing a canvas update first makes the layout current, so AreaRect reports the real
        // size. The width then loses the horizontal padding: 400 wide with padding 20 and 20
        // leaves 360.
        Canvas.ForceUpdateCanvases();
        scrollerRect = scroller.AreaRect;
        scrollerRect.width -= scroller.padding.left + scroller.padding.right;
    }

    #region scrollerImplementation 
    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        if (currentData == null) return 0;
        return currentData.locations.Count;
    }

    float completeHeight = 0;
    float percentage = 0;
    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        // Heights come from the VOs measured when each item was added, so no layout work happens
        // here.
        return currentData.locations[dataIndex].vo.cellHeight;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        ES_ScrollerController.ViewTypeContainer container = currentData.locations[dataIndex];
        // The prefab chosen by container type is handed to the scroller, which reuses a pooled
        // view of it when it can. UpdateContent then fills that view from the VO.
        EnhancedScrollerCellView originalCellView = GetPrefab(container.type);
        return ES_ContentUpdater.UpdateContent(container, scroller.GetCellView(originalCellView));
    }

    public void CellViewVisibilityChanged(EnhancedScrollerCellView cellView)
    {
        // When a message cell leaves view, its animation is paused and its text removed, so a
        // recycled view does not carry old content.
        if (!cellView.active)
        {
            ES_Message message = cellView as ES_Message;
            if (message != null)
            {
                message.PauseAnimation();
                message.RemoveText();
            }
        }
    }

    private EnhancedScrollerCellView GetPrefab(System.Type type)
    {
        if (type == typeof(ES_Message))
            return messagePrefab;
        if (type == typeof(ES_Busy))
            return busyPrefab;
        if (type == typeof(ES_Spacing))
            return spacingPrefab;
        if (type == typeof(ES_Decision_Button))
            return decisionButtonPrefab;
        // Types outside these four get no prefab.
        return null;
    }
    #endregion

    public void SwitchToLocation(string locationIdentifier)
    {
        // Asking for the location already shown skips the extra reload.
        if (currentLocation == locationIdentifier)
            return;

        currentLocation = locationIdentifier;
        currentData = GetScrollAreaContent(locationIdentifier);

        // The argument is the scroller's scroll position factor; 1 places the view at the end of
        // the list.
        scroller.ReloadData(1);
    }

    public void AddNewMessage(Text_Localized text, string locationIdentifier, float textDuration)
    {
        ScrollAreaContent scrollContent = GetScrollAreaContent(locationIdentifier);

        // A spacer separates a message from a preceding message or decision button. After a spacer
        // or a busy indicator, no spacer is added.
        if (scrollContent.lastAddedElementType == ES_ScrollerController.ChannelElementTypes.Message
             || scrollContent.lastAddedElementType == ES_ScrollerController.ChannelElementTypes.DecisionButton)
        {
            AddSpacing(locationIdentifier);
        }

        scrollContent.lastAddedElementType = ES_ScrollerController.ChannelElementTypes.Message;

        ES_ScrollerController.ViewTypeContainer container = messageFactory.CreateNewMessage(0, currentStyle, scrollerRect.width, text, true, textDuration);
        InternalAddViewTypeContainer(container, locationIdentifier);
    }

    public void AddNewDecisionButton(Text_Localized text, string locationIdentifier, UnityAction clickAction)
    {
        // The button takes the current style set by ChangeMessageStyle.
        ES_Decision_Button.ButtonVO vo = buttonFactory.CreateDecisionButton(text, currentStyle, clickAction, decisionButtonPrefab);
        ES_ScrollerController.ViewTypeContainer container = new ES_ScrollerController.ViewTypeContainer()
        {
            type = typeof(ES_Decision_Button),
            vo = vo
        };

        InternalAddViewTypeContainer(container, locationIdentifier);
    }

    /// <summary>
    /// Spacing is appended through AddData directly, without switching location or reloading; the
    /// message added right after it does both. Its VO is a MessageVO that carries only the height.
    /// </summary>
    private void AddSpacing(string locationIdentifier)
    {
        float height = ES_ContentUpdater.GetHeightForType(ES_ScrollerController.ChannelElementTypes.Spacing);

        if (height == -1)
        {
            ES_ContentUpdater.GenerateMeasureForSpacing(ES_ScrollerController.ChannelElementTypes.Spacing);
            height = ES_ContentUpdater.GetHeightForType(ES_ScrollerController.ChannelElementTypes.Spacing);
        }

        ES_ScrollerController.ViewTypeContainer container = new ES_ScrollerController.ViewTypeContainer
        {
            type = typeof(ES_Spacing),
            vo = new ES_Message.MessageVO() { loopID = 0, cellHeight = height }
        };

        ScrollAreaContent content = GetScrollAreaContent(locationIdentifier);
        content.lastAddedElementType = ES_ScrollerController.ChannelElementTypes.Spacing;

        AddData(content, container);
    }

    public void AddEndIndicator(string locationIdentifier)
    {
        ScrollAreaContent content = GetScrollAreaContent(locationIdentifier);
        // Marking the list as ending in a busy cell means the next message is added without a
        // spacer.
        content.lastAddedElementType = ES_ScrollerController.ChannelElementTypes.Busy;

        Text_Localized text = GeneralTranslationHolder.I.GetText("Downtime_Busy_Text");
        float height = ES_ContentUpdater.GetHeightForType(ES_ScrollerController.ChannelElementTypes.Busy);

        // Busy height does not depend on text, so only the prefab is needed to generate the
        // missing measurement.
        if (height == -1)
        {
            ES_ContentUpdater.GenerateMeasureForBusy(busyPrefab);
            height = ES_ContentUpdater.GetHeightForType(ES_ScrollerController.ChannelElementTypes.Busy);
        }

        ES_ScrollerController.ViewTypeContainer container = new ES_ScrollerController.ViewTypeContainer
        {
            type = typeof(ES_Busy),
            vo = new ES_Message.MessageVO() { loopID = 0, cellHeight = height, textContainer = text, style = styles.GetStyle(ES_Message.MessageStyle.SYSTEM) }
        };

        InternalAddViewTypeContainer(container, locationIdentifier);
    }

    /// <summary>
    /// Adding to any location first makes it the displayed one, then appends and reloads. The new
    /// cell therefore appears and, if auto-scrolling is on, is jumped to.
    /// </summary>
    private void InternalAddViewTypeContainer(ES_ScrollerController.ViewTypeContainer container, string locationIdentifier)
    {
        SwitchToLocation(locationIdentifier);
        AddData(currentData, container);
        ReloadData();
    }

    /// <summary>
    /// totalHeight must change with every append, because ReloadData derives the content height
    /// from it.
    /// </summary>
    private void AddData(ScrollAreaContent content, ES_ScrollerController.ViewTypeContainer container)
    {
        content.locations.Add(container);
        content.totalHeight += container.vo.cellHeight;
    }

    /// <summary>
    /// The effect is looked up by this controller's identifier. If none is registered, the call
    /// does nothing.
    /// </summary>
    public void ToggleWritingIndicator(bool enable)
    {
        if (enable)
        {
            IncomingMessageEffectManager.I.ChangeStyle(MessageEffectStyles.baseMessage, identifier);
        }
        else
        {
            IncomingMessageEffectManager.I.ChangeStyle(MessageEffectStyles.silence, identifier);
        }
    }

    public void ChangeMessageStyle(string styleIdentifier)
    {
        // Affects only messages and buttons added afterwards; existing VOs keep the style they
        // were built with.
        currentStyle = WonderSingleton<Styles>.I.GetStyle(styleIdentifier);
    }

    void ReloadData()
    {
        if (currentData == null) return;
        if (!_loaded) return;
        if (scroller == null) return;

        // Adds one spacing between each pair of cells. For example, 3 cells totalling 300 with
        // spacing 10 give 320; with a 640-high view, percentage is 0.5, meaning everything fits.
        completeHeight = (currentData.totalHeight) + ((currentData.locations.Count - 1) * scroller.spacing);
        percentage = completeHeight / scrollerRect.height;
        scroller.ReloadData();

        if (currentData.locations.Count == 0)
            return;

        // An empty list has no last index, so the jump happens only when cells exist.
        Jump(currentData.locations.Count - 1);
    }

    public void Jump(int index)
    {
        if (!AutoScrollingActive)
            return;

        // Offsets of 1 for both scroller and cell align the end of the last cell with the end of
        // the view. The jump is tweened over the text tween speed from the options.
        scroller.JumpToDataIndex(index, 1, 1, true, EnhancedScroller.TweenType.easeInOutQuad, Data_Options.TextTweenSpeed);
    }

    void ScrollerScrolled(EnhancedScroller scroller, Vector2 val, float scrollPosition)
    {
        // An upward scroll delta while the screen is touched counts as the user taking over.
        // Running jumps stop, and auto-scrolling stays off until the end is reached again.
        if (val.y > 0 && Input.touchCount > 0)
        {
            scroller.StopJumping();
            AutoScrollingActive = false;
        }

        if (!ScrollerReachedEnd())
            return;

        AutoScrollingActive = true;
    }

    private bool ScrollerReachedEnd()
    {
        // True when the content is shorter than the view, or when the position after the last
        // visible cell is within 700 units of the full content height.
        return percentage < 1 || scroller.GetScrollPositionForCellViewIndex(scroller.EndCellViewIndex, EnhancedScroller.CellViewPositionEnum.After) > completeHeight - 700;

    }

    #region Templat

    public RectTransform GetLoopParent(int loopID)
    {
        // Every loop shares this object's transform as its parent; loopID is not used.
        return this.transform as RectTransform;
    }

    #endregion


    #region IResetable

    public void SaveInitialState()
    {

    }

    public void Reset()
    {

    }
    #endregion

}
