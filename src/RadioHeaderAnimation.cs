/*
 * Blinks three images in a staggered wave forever. Awake makes them transparent. Start builds a
 * looping DOTween sequence whose callbacks launch separate fade tweens, so each image fades in 0.1
 * s after the previous one and later fades out in the same order.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class RadioHeaderAnimation : MonoBehaviour {

    [SerializeField] private Image img1, img2, img3;
    

    void Start ()
    {
        StartAnimation();
    }

    void Awake()
    {
        img1.DOFade(0, 0);
        img2.DOFade(0, 0);
        img3.DOFade(0, 0);
    }

    void StartAnimation()
    {
        // Each loop lasts 1.6 s. The fade-ins start at 0 and finish by 0.55 s (0.2 s delay plus
        // 0.35 s). The prepended 1 s interval places the fade-out callback at 1 s, and those fades
        // finish by 1.55 s, before the 0.6 s tail interval ends.
        Sequence mySequence = DOTween.Sequence();
        mySequence.PrependInterval(1f).PrependCallback(() => {
            var delay = 0.1f;
            FadeIn(img1);
            FadeIn(img2, delay);
            FadeIn(img3, delay * 2);
        })
        .AppendInterval(0f)
        .AppendCallback(() => {
            var delay = 0.1f;
            FadeOut(img1);
            FadeOut(img2, delay);
            FadeOut(img3, delay * 2);
        }).AppendInterval(0.6f)
        .SetLoops(-1);
    }
    
    Tweener FadeIn(Image _img, float _delay = 0)
    {
        return _img.DOFade(1, 0.35f).SetDelay(_delay).SetEase(Ease.InOutCirc);
    }

    Tweener FadeOut(Image _img, float _delay = 0)
    {
        return _img.DOFade(0, 0.35f).SetDelay(_delay).SetEase(Ease.InCirc);
    }

    


}
