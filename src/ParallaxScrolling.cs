/*
 * Scrolls a UI element to the left in one of two modes. With slowDown set, Update moves it by
 * speed units per second, wraps it back to the right once it passes a left threshold, and SlowDown
 * can ease the speed to zero. With slowDown cleared, Start launches an endless linear DOTween loop
 * instead and Update does nothing.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class ParallaxScrolling : MonoBehaviour {

    [SerializeField] private float reappearOffset;
    [SerializeField] private bool instantWrap;
    [SerializeField] private bool offScreen;
    private RectTransform rectTransform;
    [SerializeField] float speed = 5f;
    [SerializeField] bool slowDown = true;

    void Awake()
    {
        rectTransform = transform as RectTransform;
    }

	void Start () {
        if (offScreen)
        {
            // Starts the element almost one full width to the right.
            rectTransform.anchoredPosition = new Vector2(rectTransform.rect.width - 1, rectTransform.anchoredPosition.y);
        }
        if(!slowDown)
        {
            // The loop moves one element width left and then restarts from the start point. Its
            // duration is speed × 10 seconds, so in this mode a larger speed scrolls more slowly,
            // and speed is read only here.
            float deltaX = -rectTransform.rect.width;
            Vector3 endPosition = new Vector3(transform.localPosition.x + deltaX, transform.localPosition.y, transform.localPosition.z);
            rectTransform.DOLocalMove(endPosition,speed*10,false).SetEase(Ease.Linear).SetLoops(-1);
        }


    }
	
	void Update ()
    {
        if (!slowDown) return;
        rectTransform.anchoredPosition += Vector2.left * speed * Time.deltaTime;

        // Example with width 400: instant wrap triggers below x = -400 and adds 800. Otherwise, on
        // a 1080-pixel screen, it triggers below -(1080 + 200) = -1280 and adds 2160 + 400 +
        // reappearOffset.
        if (rectTransform.anchoredPosition.x < (instantWrap? -rectTransform.rect.width : -(Screen.width + (rectTransform.rect.width / 2))))
        {
            rectTransform.anchoredPosition += Vector2.right * (instantWrap?  2 * rectTransform.rect.width : ((Screen.width * 2) + rectTransform.rect.width + reappearOffset));
        }
    }


    public void SlowDown(float slowDownTime)
    {
        StartCoroutine(SlowDownCo(slowDownTime));
    }

    /// <summary>
    /// Lerps from the speed at call time down to zero over slowDownTime seconds, so 10 becomes 5
    /// halfway through; the final assignment lands on exactly zero. A second call while one is
    /// running starts from the partly reduced speed, and both coroutines then write speed.
    /// </summary>
    IEnumerator SlowDownCo(float slowDownTime)
    {
        float t = 0;
        float oldSpeed = speed;
        while(t < slowDownTime)
        {
            yield return null;
            t += Time.deltaTime;
            speed = Mathf.Lerp(oldSpeed, 0, t / slowDownTime);
        }
        speed = 0;
    }

}
