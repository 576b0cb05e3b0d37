/*
 * Stores the player's choice for one decision, marks its buttons chosen or unchosen, and starts
 * their animations. It refreshes the scroller so the cells redraw, then removes itself, so each
 * decision can be clicked only once.
 */
using UnityEngine;

public class ES_Decision : MonoBehaviour {

    public string channelIdentifier;
    public int decision = -1;
    public ES_EnhancedScroller scroller;
    public ES_Decision_Button.ButtonVO[] buttons;
    public float buttonHeights;

    public System.Action<int> decisionAction;
    public float time;

    // A timed decision left alone ends with no button chosen: index = number of buttons.
    System.Collections.IEnumerator Start() {
        if (time <= 0) yield break;
        yield return new WaitForSeconds(time);
        Click_Decision(buttons.Length);
    }

    public void Click_Decision(int buttonID, bool fakeClick = false) {
        decision = buttonID;

        // A fake click records the choice and button states without running decisionAction.
        // Clearing the action afterwards stops a later call from firing it again.
        if (decisionAction != null && fakeClick == false) {
            decisionAction(buttonID);
        }

        decisionAction = null;

        // set chosen selectState
        if (buttonID >= 0 && buttonID < buttons.Length) {
            buttons[buttonID].selectState = ES_Decision_Button.ButtonState.chosen;
        }

        // set unchosen in case of a normal decision
        foreach (ES_Decision_Button.ButtonVO button in buttons) {
            if (button.selectState != ES_Decision_Button.ButtonState.chosen) {
                button.selectState = ES_Decision_Button.ButtonState.unchosen;
            }

            button.animate = true;
            button.animationStartTime = Time.unscaledTime;
        }

        // refresh the list
        scroller.RefreshActiveCellViews();

        // Only this component is destroyed, not its GameObject.
        Destroy(this);
    }
}
