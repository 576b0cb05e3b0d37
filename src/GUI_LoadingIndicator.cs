/*
 * The dots of the loading screen: AnimateLoading lets them blink one after another; for long
 * loadings ShowLoadingFrozen shows them all, still.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GUI_LoadingIndicator : MonoBehaviour
{
    [SerializeField]
    Image[] dots;
    [SerializeField]
    float blinkTime = 0.4f;

    public void AnimateLoading()
    {
        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].DOKill();
            dots[i].DOFade(0, 0);
            dots[i].DOFade(1, blinkTime).SetDelay(i * blinkTime / 2).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public void ShowLoadingFrozen()
    {
        foreach (Image dot in dots)
        {
            dot.DOKill();
            dot.DOFade(1, 0);
        }
    }
}
