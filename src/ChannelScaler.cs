/*
 * Moves the channel's RectTransform up to make room for a decision area below it, and back down
 * afterwards. Awake records the starting offsets. The Current setter moves the top edge by the
 * value and the bottom edge by the value minus decisionAreaHeight. Minimize stores the space,
 * lowers the bottom edge at once, then tweens Current up to that space. Maximize tweens Current to
 * 0 and then runs FinishAnimation, which resets the height and position.
 */
using UnityEngine;
using DG.Tweening;

public class ChannelScaler : MonoBehaviour {

    [SerializeField]
    private float minimizeSpeed = 1f;

    [SerializeField]
    private float maximizeSpeed = 1f;

    private RectTransform content;
    private Vector2 initialTopOffset;
    private Vector2 initialBottomOffset;
    private Vector2 newTopOffset;
    private Vector2 newBottomOffset;
    private float decisionAreaHeight;
    private float current;
    private float target;

    public Rect AreaRect {
        get {
            return GetComponent<RectTransform>().rect;
        }
    }

    private void Awake() {
        content = GetComponent<RectTransform>();
        newTopOffset = initialTopOffset = content.offsetMax;
        newBottomOffset = initialBottomOffset = content.offsetMin;
        current = target = initialTopOffset.y;
    }

    private void Start() {
        // Forces a layout pass so that rect sizes read through AreaRect match the current layout.
        Canvas.ForceUpdateCanvases();
    }

    public float Current {
        get {
            return current - initialTopOffset.y;
        }

        set {
            // Example with zero starting offsets and decisionAreaHeight 200: value 0 puts the top
            // at 0 and the bottom at -200; value 200 puts the top at 200 and the bottom back at 0.
            newTopOffset.y = current = value + initialTopOffset.y;
            content.offsetMax = newTopOffset;

            newBottomOffset.y = initialBottomOffset.y - decisionAreaHeight + value;
            content.offsetMin = newBottomOffset;
        }
    }

    private void Update() {
        if (current == target) {
            return;
        }
    }

    public void Maximize(TweenCallback action) {
        // The debug setting skips the tween and jumps straight to the end state.
        if (Debug_Settings.I.autoSkipWaiting) {
            FinishAnimation(action);
        } else {
            DOTween.To(() => { return Current; }, x => Current = x, 0f, maximizeSpeed)
                .SetEase(Ease.InOutQuart)
                .OnComplete(() => { FinishAnimation(action); });
        }
    }

    private void FinishAnimation(TweenCallback action) {
        // The callback runs first, then the area height is cleared; both edges then return to
        // their starting offsets.
        action?.Invoke();

        decisionAreaHeight = 0f;
        Current = 0f;
    }

    public void Minimize(float space) {

        decisionAreaHeight = space;
        // The bottom edge drops before the tween starts, so the rect grows downward at once and
        // the tween then only shifts it up.
        newBottomOffset.y = initialBottomOffset.y - decisionAreaHeight;
        content.offsetMin = newBottomOffset;

        if (Debug_Settings.I.autoSkipWaiting) {
            Current = space;
        }
        else {
            DOTween.To(() => { return Current; }, x => Current = x, space, minimizeSpeed)
                .SetEase(Ease.InOutQuart);
        }
    }
}
