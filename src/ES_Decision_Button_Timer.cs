/*
 * Adds a fill bar to a decision button. The bar fills over the decision's time while the choice is
 * open, ends full when the option went unchosen, and ends empty when it was chosen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ES_Decision_Button_Timer : ES_Decision_Button
{
    public class ButtonTimerVO : ButtonVO
    {

    }

    [SerializeField]
    Image fillBar;

    Coroutine fillBarCo;

    // An open timed decision fills the bar over its time; a finished one stops it.
    public override void SetContent(ChannelElementVO container)
    {
        base.SetContent(container);
        ButtonVO vo = (ButtonVO)container;
        StopCoroutine(fillBarCo);
        if (vo.selectState == ButtonState.undefined)
            StartFilling(vo.decision.time);
        else
            Deactivate(vo.selectState != ButtonState.chosen);
    }

    public void StartFilling(float time)
    {
        fillBarCo = StartCoroutine(FillBarCo(time));
    }

    /// <summary>
    /// Yields before each step, so the first update comes a frame later. With time 4 and 1 second
    /// elapsed, the bar reads 0.25. A time of 0 or less skips the loop and sets the bar full at
    /// once.
    /// </summary>
    IEnumerator FillBarCo(float time)
    {
        float elapsed = 0;

        while (elapsed < time)
        {
            yield return null;
            elapsed += Time.deltaTime;

            fillBar.fillAmount = elapsed / time;
        }
        fillBar.fillAmount = 1f;
    }

    public override void Deactivate(bool noButtonSelected)
    {
        base.Deactivate(noButtonSelected);
        StopCoroutine(fillBarCo);
        if (noButtonSelected)
        {
            fillBar.fillAmount = 1f;
        }
        else
        {
            fillBar.fillAmount = 0f;
        }
    }
}
