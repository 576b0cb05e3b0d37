/*
 * Hands the welcome screen manager a callback at Start that fades this object's CanvasGroup to
 * fully shown or fully hidden over half a second.
 */
using UnityEngine;
using DG.Tweening;

public class HeadphoneScreen : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        WonderSingleton<WelcomeScreenManager>.I.OnFadeHeadphoneScreen = Fade;
    }

    void Fade(bool enable)
    {
        if (enable)
        {
            GetComponent<CanvasGroup>().DOFade(1,0.5f).SetEase(Ease.InOutQuad);
        }
        else
        {
            GetComponent<CanvasGroup>().DOFade(0,0.5f).SetEase(Ease.InOutQuad);
        }
    }
}
