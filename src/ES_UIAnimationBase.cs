/*
 * Base class for the button state animators. It declares start, reset and pause plus the timing
 * properties. OutOfTime reports whether an animation begun at AnimationStartTime would have ended
 * by now in unscaled time; a start time of -1 counts as ended.
 */
using UnityEngine;

public abstract class ES_UIAnimationBase : MonoBehaviour {

    [SerializeField]
    protected float animationTime = 0.3f;

    public Color currentColor;

    public abstract float AnimationSpeed { get; set; }
    public abstract float AnimationStartTime { get; set; }
    public abstract void StartAnimation(bool instant);
    public abstract void Reset();
    public abstract void Pause();

    protected bool OutOfTime() {
        if (AnimationStartTime == -1) { return true; }
        return AnimationStartTime + animationTime < Time.unscaledTime;
    }

    
}
