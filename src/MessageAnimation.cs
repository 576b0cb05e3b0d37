/*
 * Reveals a message letter by letter through a TypefaceAnimator while fading its colour in, then
 * plays a typing sound chosen to fit the reveal time. StartAnimation only sets up the animator and
 * raises _animate; the next Update starts the coroutine that plays the animator and, after the
 * half-second delay, plays the sound.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using BriraTro;

public class MessageAnimation : ES_UIAnimationBase
{
    [SerializeField] private Color fromColor;
    [SerializeField] private Ease easeType = Ease.InOutQuad;
    
    private Color startColor;
    private Text text;
    private bool _animate;
    private TypefaceAnimator anim;
    private float delay = 0.5f;

    private void Awake()
    {
        text = GetComponentInChildren<Text>();
        anim = GetComponentInChildren<TypefaceAnimator>();
        startColor = text.color;
        // animationTime is the length of the colour fade, separate from AnimationSpeed, which sets
        // the letter reveal.
        animationTime = 0.15f;
    }

    public override float AnimationSpeed { get; set; }
    public override float AnimationStartTime { get; set; }

    public override void StartAnimation(bool instant)
    {
        text.color = currentColor;
        // When instant or already elapsed, every letter is shown at once, the delay is cleared and
        // the animator is stopped instead of replayed.
        if (instant || AnimationTimeOver())
        {
            text.DOKill();
            anim.progress = 1f;
            anim.delay = 0;
            anim.Stop();
            return;
        }

        _animate = true;
        anim.colorTo = currentColor;
        anim.colorFrom = currentColor;
        anim.alphaFrom = 0;
        anim.alphaTo = 1;
        anim.alphaSeparation = 0.99f;
        anim.useAlpha = true;
        anim.duration = AnimationSpeed;
        // Resumes part-way through: 1 s after AnimationStartTime with AnimationSpeed 2, progress
        // starts at 0.5.
        anim.progress = Mathf.Clamp01((Time.unscaledTime - AnimationStartTime) / AnimationSpeed);
        anim.playOnAwake = false;
        anim.timeMode = TypefaceAnimator.TimeMode.Time;
        anim.speed = 5f;
        anim.style = TypefaceAnimator.Style.Once;
        anim.delay = delay;
        // From() runs the colour from fromColor to currentColor, starting after the same delay as
        // the letters.
        text.DOColor(fromColor, animationTime).SetEase(easeType).SetDelay(delay).From();
    }

    private bool AnimationTimeOver()
    {
        return Mathf.Clamp01((Time.unscaledTime - AnimationStartTime) / AnimationSpeed) == 1;
    }

    private void Update()
    {
        if (_animate)
        {
            _animate = false;
            StartCoroutine(AnimateTextCo());
        }
    }

    IEnumerator AnimateTextCo()
    {
        anim.Play();
        yield return new WaitForSeconds(delay);
        PlayMessageSound();
    }

    public override void Reset()
    {
        text.color = startColor;
    }

    private void PlayMessageSound()
    {
        Beeps targetSound = Beeps.fx_writing_05;
        // Tries Beeps 0 to 3 in order and takes the first whose clip is longer than
        // AnimationSpeed; if none is, fx_writing_05 is kept.
        for (int i = 0; i < 4; i++)
        {
            if (Sound_Loader.I.GetSoundfile((Beeps) i).clip.length > AnimationSpeed)
            {
                targetSound = (Beeps) i;
                break;
            }
        }

        Sound_Manager.I.PlaySound(targetSound, false, false, string.Empty);
    }

    public override void Pause()
    {
        // Stops the pending sound coroutine as well as both animations, leaving the text at
        // whatever colour and progress it had reached.
        StopAllCoroutines();
        anim.Stop();
        text.DOKill();
    }
}
