/*
 * Builds the view objects for decision buttons shown in a scroller and groups them into
 * ES_Decision components. Each button's cell height is looked up by style and text through
 * ES_ContentUpdater. When the lookup returns -1, the factory generates measurements from the
 * scroller width and the button prefab, then looks up again. CreateNewDecision(string, ...) makes
 * one VO per choice, attaches a new ES_Decision to a shared container object and fills it through
 * CreateDecision. The other creators produce single buttons, either with a click action or already
 * marked as chosen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using BriraTro;

internal class ES_DecisionFactory
{
    private readonly ES_EnhancedScroller scroller;
    /// <summary>
    /// Only its width is used here, as the reference width when button measurements have to be
    /// generated.
    /// </summary>
    private Rect scrollerRect;
    private ES_Decision_Button button;
    /// <summary>
    /// Lazily created GameObject that hosts every ES_Decision component this factory adds.
    /// </summary>
    private GameObject decisionContainer;

    private GameObject DecisionContainer
    {
        get
        {
            // Unity's overloaded null check is also true once the object has been destroyed, so a
            // destroyed container is replaced by a fresh one named "Decision".
            if (decisionContainer == null)
            {
                decisionContainer = new GameObject("Decision");
            }

            return decisionContainer;
        }
    }

    public ES_DecisionFactory(ES_EnhancedScroller scroller, Rect scrollerRect, ES_Decision_Button button)
    {
        this.scroller = scroller;
        this.scrollerRect = scrollerRect; 
        this.button = button;
    }

    /// <summary>
    /// Creates a new decision and returns it
    /// </summary>
    public ES_Decision CreateNewDecision(string identifier, Text_Localized[] decisions, Action<int> decisionAction, ES_Message.Style style, float time = 0)
    {
        List<ES_Decision_Button.ButtonVO> vos = new List<ES_Decision_Button.ButtonVO>();
        // The ES_Decision is created before the buttons so that each button VO can point back to
        // it. The VO indices are the positions in the decisions array, from 0 to Length-1.
        ES_Decision decision = DecisionContainer.AddComponent<ES_Decision>();

        for (int i = 0; i < decisions.Length; i++)
        {
            vos.Add(CreateDecisionButton(time, decisions[i], i, style, decision));
        }

        Sound_Manager.I.PlaySound(Beeps.fx_decisionIn);
        return CreateDecision(identifier, decision, vos.ToArray(), decisionAction, time);
    }

    public ES_Decision_Button.ButtonVO CreateDecisionButton(float time, Text_Localized decision, int index, ES_Message.Style style, ES_Decision pendingDecision)
    {
        ES_Decision_Button.ButtonVO vo;

        // A positive time selects the timer VO subtype. Zero or a negative time gives a plain
        // button.
        if (time > 0)
        {
            vo = new ES_Decision_Button_Timer.ButtonTimerVO();
        }
        else
        {
            vo = new ES_Decision_Button.ButtonVO();
        }

        // The upper-case flag is set on the text before GetText, so the text that is measured
        // follows the style's casing.
        decision.UpperCase = style.upperCase;
        string text = decision.GetText();
        float height = ES_ContentUpdater.GetHeightForTypeAndText(ES_ScrollerController.ChannelElementTypes.DecisionButton, style, text);

        // -1 means no measurement is stored for this style yet. The measure is generated once from
        // the scroller width and the prefab, and the lookup is repeated.
        if (height == -1)
        {
            ES_ContentUpdater.GenerateMeasureForDecisionButton(scrollerRect.width, button);
            height = ES_ContentUpdater.GetHeightForTypeAndText(ES_ScrollerController.ChannelElementTypes.DecisionButton, style, text);
        }

        vo.index = index;
        vo.selectState = ES_Decision_Button.ButtonState.undefined;
        vo.textContainer = decision;
        vo.style = style;
        vo.decision = pendingDecision;
        vo.cellHeight = height;
        // While the game is loading or auto-skip is on, the button's animation is marked as
        // already started.
        vo.animationStarted = Game_Manager.I.ShouldFastSkipTexts();
        return vo;
    }

    /// <summary>
    /// Builds a standalone button that runs clickAction instead of reporting to an ES_Decision,
    /// which is why decision is null and index is 0.
    /// </summary>
    public ES_Decision_Button.ButtonVO CreateDecisionButton(Text_Localized buttonText, ES_Message.Style style, UnityAction clickAction)
    {
        string text = buttonText.GetText();
        float height = ES_ContentUpdater.GetHeightForTypeAndText(ES_ScrollerController.ChannelElementTypes.DecisionButton, style, text);

        if (height == -1)
        {
            ES_ContentUpdater.GenerateMeasureForDecisionButton(scrollerRect.width, button);
            height = ES_ContentUpdater.GetHeightForTypeAndText(ES_ScrollerController.ChannelElementTypes.DecisionButton, style, text);
        }
    
        return new ES_Decision_Button.ButtonVO()
        {
            index = 0, selectState = ES_Decision_Button.ButtonState.undefined, textContainer = buttonText, style = style, decision = null, cellHeight = height, clickAction = clickAction
        };
    }

    /// <summary>
    /// Rebuilds the button for a choice made earlier. Only decisions[alreadyChosen] becomes a VO;
    /// it is marked chosen and wrapped as an ES_Decision_Button cell for the scroller.
    /// </summary>
    public ES_ScrollerController.ViewTypeContainer CreateNewDecision(int loopID, Text_Localized[] decisions, int alreadyChosen, ES_Message.Style style, float time)
    {
        ES_Decision_Button.ButtonVO vo = new ES_Decision_Button.ButtonVO();
        this.CreateSingleDecisionButton(vo, style, decisions[alreadyChosen]);
        return new ES_ScrollerController.ViewTypeContainer { type = typeof(ES_Decision_Button), vo = vo };
    }

    /// <summary>
    /// The total height is the sum of the button heights plus one scroller spacing between each
    /// pair of neighbours. For example, three buttons of 40, 60 and 40 with spacing 10 give 140 + 2
    /// × 10 = 160.
    /// </summary>
    private ES_Decision CreateDecision(string identifier, ES_Decision decision, ES_Decision_Button.ButtonVO[] buttonVOs, Action<int> decisionAction, float time)
    {
        float buttonHeights = 0f;
        foreach (ES_Decision_Button.ButtonVO vo in buttonVOs)
        {
            buttonHeights += vo.cellHeight;
        }
        buttonHeights += scroller.spacing * (buttonVOs.Length -1);

        decision.buttons = buttonVOs;
        decision.buttonHeights = buttonHeights;
        decision.scroller = scroller;
        decision.decisionAction = decisionAction;
        decision.time = time;
        decision.channelIdentifier = identifier;

        return decision;
    }

    private ES_ScrollerController.ViewTypeContainer AddButton(ES_Decision decision)
    {
        // decision.decision is used as an index into buttons, so it must lie between 0 and
        // buttons.Length-1.
        return new ES_ScrollerController.ViewTypeContainer() { type = typeof(ES_Decision_Button), vo = decision.buttons[decision.decision] };
    }

    /// <summary>
    /// sets configuration of choice in scroller
    /// </summary>
    public void CreateSingleDecisionButton(ES_Decision_Button.ButtonVO buttonVO, ES_Message.Style style, Text_Localized text)
    {
        text.UpperCase = style.upperCase;
        float height = ES_ContentUpdater.GetHeightForTypeAndText(ES_ScrollerController.ChannelElementTypes.DecisionButton, style, text.GetText());

        if (height == -1)
        {
            ES_ContentUpdater.GenerateMeasureForDecisionButton(scrollerRect.width, button);
            height = ES_ContentUpdater.GetHeightForTypeAndText(ES_ScrollerController.ChannelElementTypes.DecisionButton, style, text.GetText());
        }

        buttonVO.index = 0;
        buttonVO.selectState = ES_Decision_Button.ButtonState.chosen;
        buttonVO.textContainer = text;
        buttonVO.style = style;
        buttonVO.decision = null;
        buttonVO.cellHeight = height;
    }
}
