/*
 * Shows a decision button as chosen. It enables the glow images and colours the lines and glows to
 * their targets, either at once or by tween with a short inward press. Awake takes the start
 * colours from the first image of each array. Reset puts those colours back on every image and
 * hides the glows. Pause kills the tweens and restores the scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ButtonActiveAnimator : ES_UIAnimationBase {

    [SerializeField]
    private Image[] lines;

    [SerializeField]
    private Image[] glowLines;
    
    [SerializeField]
    private Color targetColorLines;
    private Color startColorLines;

    [SerializeField]
    private Color targetColorGlowLines;
    private Color startColorGlowLines;

    private Tweener punch;

    [SerializeField]
    private Ease easeType = Ease.InOutQuad;

    private void Awake() {
        // Both arrays need at least one image, and only element 0 supplies the colour that Reset
        // later applies to all of them.
        startColorLines = lines[0].color;
        startColorGlowLines = glowLines[0].color;
    }


    /// <summary>
    /// The speed is fixed at 0, and the setter ignores its value.
    /// </summary>
    public override float AnimationSpeed { get => 0; set { } }

    public override float AnimationStartTime { get; set; }

    public override void StartAnimation(bool instant) {
        foreach (Image glow in glowLines) {
            glow.enabled = true;
        }

        // Snapping happens only when an instant redraw comes after the animation window. Example:
        // with a start time of 10.0 and animationTime 0.3, an instant call at 10.1 still tweens,
        // while one at 10.5 snaps.
        if (instant && OutOfTime()) {
            foreach (var line in lines) {
                line.color = targetColorLines;
            }

            foreach (var glow in glowLines) {
                glow.color = targetColorGlowLines;
            }
        }
        else {
            foreach (var line in lines) {
                line.DOColor(targetColorLines, animationTime).SetEase(easeType);
            }

            foreach (var glow in glowLines) {
                glow.DOColor(targetColorGlowLines, animationTime).SetEase(easeType);
            }

            PlayPress();
        }
    }

    public void PlayPress() {
        // A press while a punch is still running is ignored, so the scale changes do not stack.
        if (punch != null && punch.IsPlaying()) { return; }

        // Shrinks the button by 5 percent and springs it back over 0.2 s with no vibrato; the
        // completion callback clears the handle so the next press can play.
        punch = transform.DOPunchScale(new Vector3(-0.05f, -0.05f), 0.2f, 0).OnComplete(() => { punch = null; });
    }

    public override void Reset() {
        foreach (var line in lines) {
            line.color = startColorLines;
        }

        foreach (var glow in glowLines) {
            glow.color = startColorGlowLines;
            glow.enabled = false;
        }
    }

    public override void Pause() {
        foreach (var line in lines) {
            line.DOKill();
        }

        foreach (var glow in glowLines) {
            glow.DOKill();
        }

        transform.DOKill();
        // A punch killed part way would leave the button shrunk, so the scale is reset by hand.
        transform.localScale = Vector3.one;
        punch = null;
    }
}
