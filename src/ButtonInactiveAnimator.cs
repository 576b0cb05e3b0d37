/*
 * Fades an unchosen decision button to its inactive colours: its lines, the background Image on
 * the same object, and its text. It uses the same instant-only-when-out-of-time rule as the active
 * animator, but the tweened fade begins after delay seconds, 0.4 by default. Reset restores the
 * colours taken in Awake, and Pause only kills the tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

internal class ButtonInactiveAnimator : ES_UIAnimationBase {

    [SerializeField]
    private Image[] lines;
    [SerializeField]
    private Color linesColor;
    private Color startColorLines;

    [SerializeField]
    private Color bgTargetColor;
    private Color startColorBG;

    [SerializeField]
    private Text text;
    [SerializeField]
    private Color targetColorText;
    private Color startColorText;

    private Image bg;

    [SerializeField]
    private Ease easeType = Ease.InOutQuad;
    [SerializeField]
    private float delay = 0.4f;

    private void Awake() {
        bg = GetComponent<Image>();

        // Needs at least one line, an Image on this object and an assigned text; the first line's
        // colour is what Reset applies to every line.
        startColorLines = lines[0].color;
        startColorBG = bg.color;
        startColorText = text.color;
    }

    public override float AnimationSpeed { get => 0; set {} }
    public override float AnimationStartTime { get; set; }

    public override void StartAnimation(bool instant) {

        // Example: with a start time of 10.0 and animationTime 0.3, an instant call at 10.2 still
        // fades, waiting the delay first, while one at 10.4 snaps.
        if (instant && OutOfTime()) {
                    
            foreach (var line in lines) {
                line.color = linesColor;
            }

            bg.color = bgTargetColor;

            text.color = targetColorText;
        }
        else {
            foreach (var line in lines) {
                line.DOColor(linesColor, animationTime).SetEase(easeType).SetDelay(delay);
            }

            bg.DOColor(bgTargetColor, animationTime).SetEase(easeType).SetDelay(delay);

            text.DOColor(targetColorText, animationTime).SetEase(easeType).SetDelay(delay);
        }
        
    }
    

    public override void Reset() {
        foreach (var line in lines) {
            line.color = startColorLines;
        }

        bg.color = startColorBG;

        text.color = startColorText;
    }

    /// <summary>
    /// The colours stay wherever the tweens stopped until Reset is called.
    /// </summary>
    public override void Pause() {
        foreach (var line in lines) {
            line.DOKill();
        }

        bg.DOKill();
        text.DOKill();      
    }


}
