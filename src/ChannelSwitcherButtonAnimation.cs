/*
 * Makes a new-message indicator pulse forever. It starts fully transparent, and after 0.1 s it
 * starts an endless punch-scale on its transform plus a looping sequence of fades followed by a
 * pause. OnDestroy kills both, because the punch is not part of the sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChannelSwitcherButtonAnimation : MonoBehaviour {

    private Image newMsgIndicator;

    private Sequence pulseAnimation;

    private void Start() {
        newMsgIndicator = GetComponent<Image>();
        StartCoroutine(AnimatePulse());
    }

    private void OnDestroy() {
        newMsgIndicator.transform.DOKill();

        pulseAnimation?.Kill();
        pulseAnimation = null;
    }

    private IEnumerator AnimatePulse() {
        newMsgIndicator.DOFade(0, 0);

        yield return new WaitForSeconds(0.1f);

        float _duration = 0.6f;
        float _pause = 0.4f;
        newMsgIndicator.transform.DOPunchScale(new Vector3(0.05f, 0.05f), _duration, 0).SetDelay(_pause).SetLoops(-1, LoopType.Yoyo);
        // Four yoyo loops of 0.3 s fade in, out, in and out, taking 1.2 s; with the 0.4 s pause,
        // the sequence repeats every 1.6 s.
        var fadeIn = newMsgIndicator.DOFade(1, _duration / 2).SetLoops(4, LoopType.Yoyo).SetEase(Ease.InOutCirc);

        pulseAnimation?.Kill();
        pulseAnimation = DOTween.Sequence();
        pulseAnimation.Append(fadeIn).AppendInterval(_pause).SetLoops(-1, LoopType.Restart);
        pulseAnimation.Play();
    }
}
