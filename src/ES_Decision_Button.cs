/*
 * A message cell that doubles as a clickable option. Binding content copies text and style and
 * then shows the chosen or unchosen look, animated on the first binding and instant after that. A
 * click goes to the owning decision, which receives the button's index, or, when no decision is
 * attached, to a stored click action. Two inspector animators play the chosen and unchosen looks.
 */
using UnityEngine;
using UnityEngine.Events;
using BriraTro;

public class ES_Decision_Button : ES_Message
{
    public enum ButtonState
    {
        undefined, unchosen, chosen
    }

    /// <summary>
    /// Cell data for one option: the index passed back to the decision, the current selection
    /// state, the owning decision (null for a plain button) and the action run when there is no
    /// decision.
    /// </summary>
    public class ButtonVO : MessageVO
    {
        public int index;
        public ButtonState selectState;
        public ES_Decision decision;
        public UnityAction clickAction;
    }

    [SerializeField]
    private ButtonActiveAnimator activeAnim;
    [SerializeField]
    private ES_UIAnimationBase inactiveAnim;

    private ButtonVO buttonVO;
    private Color startTextColor;

    /// <summary>
    /// Set by SetClickAction. When true, the click action is cleared after its first run, so later
    /// clicks return early and play no sound.
    /// </summary>
    bool destroy;

    protected override void Awake()
    {
        base.Awake();
        // Captured before any style is applied, so SetStyle can put the prefab's own text colour
        // back over the style's colour.
        startTextColor = textObj.color;
    }

    public override void SetContent(ChannelElementVO container)
    {
        base.SetContent(container);

        buttonVO = elementVO as ButtonVO;
        buttonVO.textContainer.SetText(textObj);

        SetStyle(buttonVO.style);

        if (buttonVO.animate)
        {
            // The flag lives on the data object, so clearing it makes later rebinds, including
            // RefreshCellView, show the final look instantly instead of replaying it.
            buttonVO.animate = false;

            Animate(buttonVO.selectState == ButtonState.chosen, false);
        }
        else
        {
            ToggleVisualPressedState(buttonVO.selectState);
        }
    }

    private void ToggleVisualPressedState(ButtonState selectState)
    {
        if (activeAnim != null)
        {
            activeAnim.Reset();
        }

        if (inactiveAnim != null)
        {
            inactiveAnim.Reset();
        }

        // Both animators have just been reset. An undefined state leaves the button in that reset
        // look and plays nothing.
        if (selectState == ButtonState.undefined)
        {
            return;
        }
        Animate(selectState == ButtonState.chosen, true);
    }

    public void Click()
    {
        if (buttonVO == null || buttonVO.decision == null)
        {
            PlayAction();
        }
        else
        {
            PlayDecisionAction();
        }
    }

    public void ButtonPressAnimation()
    {
        if (activeAnim != null)
        {
            activeAnim.PlayPress();
        }
    }

    private void PlayAction()
    {
        if (buttonVO.clickAction == null)
        {
            return;
        }

        buttonVO.clickAction();
        if (destroy)
        {
            buttonVO.clickAction = null;
        }

        PlayClickSound();
    }

    public void SetClickAction(UnityAction clickAction, bool destroyAction = true)
    {
        destroy = destroyAction;

        if (buttonVO == null)
        {
            buttonVO = new ButtonVO();
        }

        buttonVO.clickAction = clickAction;
    }

    void PlayDecisionAction()
    {
        // Only an undecided option reacts. Once any state is set, the click is ignored and no
        // sound plays.
        if (buttonVO.selectState != ButtonState.undefined)
        {
            return;
        }

        buttonVO.decision.Click_Decision(buttonVO.index, false);

        PlayClickSound();
    }

    private static void PlayClickSound()
    {
        WonderSingleton<BriraTro.Sound_Manager>.I.PlaySound(BriraTro.Beeps.fx_chosen, false, false, string.Empty);
    }

    protected override void SetStyle(ES_Message.Style style)
    {
        base.SetStyle(style);
        textObj.color = startTextColor;
    }

    public override void RefreshCellView()
    {
        SetContent(buttonVO);
    }

    #region Animation methods
    private void Animate(bool chosen, bool instant)
    {
        activeAnim.AnimationStartTime  = buttonVO.animationStarted ? -1f : buttonVO.animationStartTime;
        inactiveAnim.AnimationStartTime = buttonVO.animationStarted ? -1f : buttonVO.animationStartTime;

        if (chosen)
        {
            activeAnim.StartAnimation(instant);
        }
        else
        {
            inactiveAnim.StartAnimation(instant);
        }
    }

    protected override void StartAnimationOnce()
    {
    }

    public override void StopAnimation()
    {
    }

    public override void PauseAnimation()
    {
        activeAnim.Pause();
        inactiveAnim.Pause();
    }
    #endregion
}
