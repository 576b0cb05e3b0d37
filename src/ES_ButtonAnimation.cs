/*
 * Slides the transform in from x = 1000 to its current local position over 0.4 s; stopping kills
 * the tween and resets the position to zero.
 */
using DG.Tweening;
using UnityEngine;

public class ES_ButtonAnimation : MonoBehaviour, IAnimatable
{
    [SerializeField] private RectTransform moveTransform;

    public void StartAnimation(float currentTime)
    {
        moveTransform.DOLocalMove(new Vector3(1000, 0, 0), 0.4f).From();
    }

    public void StopAnimation()
    {
        moveTransform.DOKill();
        moveTransform.localPosition = Vector3.zero;
    }
}
