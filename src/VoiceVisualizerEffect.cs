/*
 * The voice visualizer of a channel's writing indicator. Init registers it with
 * IncomingMessageEffectManager under the channel's identifier. It starts transparent until
 * AnimateFadeIn; while a message is being written (baseMessage) its speaking object shows and its
 * bars move, at silence they rest. A special animation speaks for specialAnimationTime.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class VoiceVisualizerEffect : MonoBehaviour, I_IncomingMessageEffect
{
    [SerializeField] private CanvasGroup group;
    [SerializeField] private GameObject speaking;
    [SerializeField] private Transform[] bars;
    [SerializeField] private float fadeInTime = 1f;
    [SerializeField] private float specialAnimationTime = 1.5f;

    private string channel;

    public void Init(string channel)
    {
        this.channel = channel;
        group.alpha = 0;
        ChangeStyle(MessageEffectStyles.silence);
        IncomingMessageEffectManager.I.AddNewEffectObject(this, channel);
    }

    private void OnDestroy()
    {
        if (channel != null)
            IncomingMessageEffectManager.I.RemoveEffectObject(channel);
    }

    public void ChangeStyle(MessageEffectStyles newType)
    {
        bool talking = newType == MessageEffectStyles.baseMessage;
        speaking.SetActive(talking);

        foreach (Transform bar in bars)
        {
            bar.DOKill();
            bar.localScale = new Vector3(1, 0.1f, 1);
            if (talking)
                bar.DOScale(Vector3.one, Random.Range(0.1f, 0.3f)).SetLoops(-1, LoopType.Yoyo);
        }
    }

    public void AnimateFadeIn()
    {
        group.DOFade(1, fadeInTime);
    }

    public void TriggerSpecialAnimation(string anim)
    {
        StartCoroutine(SpecialAnimationCo());
    }

    private IEnumerator SpecialAnimationCo()
    {
        ChangeStyle(MessageEffectStyles.baseMessage);
        yield return new WaitForSeconds(specialAnimationTime);
        ChangeStyle(MessageEffectStyles.silence);
    }
}
