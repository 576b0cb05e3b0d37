/*
 * Draws an animated sine wave across the screen with Vectrosity and moves it every frame. Start
 * builds a spline line from nine sample points spread over 1.05 screen widths, shifts it left and
 * starts the idle coroutine. LateUpdate works out each point's y from its x, the running time, the
 * stretch and offset fields and the idle fields, then redraws. While playIdleAnimation is true,
 * the idle coroutine swings alpha, width and the two idle fields that LateUpdate reads; when it
 * stops, tweens bring them back over 5 s. WaveSetup holds the tunable wave values, and SetupWave
 * and GetCurrentSetup copy them in and out.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using DG.Tweening;

public class VectrosityWave : MonoBehaviour
{
    /// <summary>
    /// Created in Start; LateUpdate and the idle coroutine both need it to exist.
    /// </summary>
    VectorLine line;

    /// <summary>
    /// Clock in seconds that LateUpdate advances and wraps to zero; setTime can also set it
    /// directly.
    /// </summary>
    [HideInInspector]
    public float time = 0f;

    [SerializeField]
    [Range(-250, 250)]
    private float horizontalOffset = 0;

    [SerializeField]
    Material material = null;

    [SerializeField]
    [Range(0, 1)]
    public float verticalStretchFactor = 1;

    [Range(0, 5)]
    [SerializeField]
    private float horizontalStretchFactor = 1;

    [SerializeField]
    [Range(0, 1)]
    private float verticalOffset = 0.75f;

    [Range(0, 1000)]
    [SerializeField]
    private float speed = 10f;

    [SerializeField]
    private Color lineColor = Color.white;

    [SerializeField]
    private bool playIdleAnimation = true;

    [SerializeField]
    private float idleSpeed = 1;

    [SerializeField]
    private float idleVibrate = 1;

    [SerializeField]
    private float idleAnimationOffset = 0;

    [Header("Debug")]
    [SerializeField]
    private int segments = 200;

    [SerializeField]
    private float maxWieldDistance = 4f;

    /// <summary>
    /// Written by WaveIdleAnimation and added into the wave formula in LateUpdate; both tween back
    /// to 0 over 5 s when idling stops.
    /// </summary>
    private float idleHorizontalOffset = 0f;
    private float idleVerticalStretchFactor = 0f;
    // The line's width at rest, around which the idle animation swings.
    private float idleLineWidth;

    void Start()
    {
        // Width scales with screen width, from 65 on a 1080-pixel-wide screen; a 540-pixel screen
        // gives 32.5.
        float width = (Screen.width / 1080f) * 65;// width: 65

        line = new VectorLine("Sinus", new List<Vector2>(segments), width, LineType.Continuous, Joins.Weld);
        idleLineWidth = width;
        // Nine points sample one 0–360° period at 45° steps, with x spread over 1.05 screen
        // widths. Each y is sin(angle·horizontalStretchFactor)·verticalStretchFactor·height/4 +
        // verticalOffset·height. For example, on 1080×1920 with both factors 1 and offset 0.75,
        // the 90° point is at x 283.5 and y 480 + 1440 = 1920.
        line.MakeSpline(new Vector2[]
        {
            new Vector2((Screen.width * 1.05f) *  0f / 360f,      Mathf.Sin(     0f * horizontalStretchFactor) * verticalStretchFactor * Screen.height / 4f +verticalOffset*Screen.height),
            new Vector2((Screen.width * 1.05f) * 45f / 360f,      Mathf.Sin(0.7853982f * horizontalStretchFactor) * verticalStretchFactor * Screen.height / 4f+verticalOffset*Screen.height),
            new Vector2((Screen.width * 1.05f) * 90f / 360f,      Mathf.Sin(1.5707964f * horizontalStretchFactor) * verticalStretchFactor * Screen.height / 4f + verticalOffset * Screen.height),
            new Vector2((Screen.width * 1.05f) * 135f / 360f,     Mathf.Sin(2.3561945f * horizontalStretchFactor) * verticalStretchFactor * Screen.height / 4f + verticalOffset * Screen.height),
            new Vector2((Screen.width * 1.05f) * 180f/360f,       Mathf.Sin(3.1415927f * horizontalStretchFactor) * verticalStretchFactor * Screen.height / 4f + verticalOffset * Screen.height),
            new Vector2((Screen.width * 1.05f) * 225/360f,        Mathf.Sin(3.9269907f * horizontalStretchFactor) * verticalStretchFactor * Screen.height / 4f + verticalOffset * Screen.height),
            new Vector2((Screen.width * 1.05f) * 270/360f,        Mathf.Sin(4.712389f * horizontalStretchFactor) * verticalStretchFactor * Screen.height / 4f + verticalOffset * Screen.height),
            new Vector2((Screen.width * 1.05f) * 315/360f,        Mathf.Sin(5.497787f * horizontalStretchFactor) * verticalStretchFactor * Screen.height / 4f + verticalOffset * Screen.height),
            new Vector2((Screen.width * 1.05f) * 360/360f,        Mathf.Sin(6.2831855f * horizontalStretchFactor) * verticalStretchFactor * Screen.height / 4f + verticalOffset * Screen.height)
            }

            );

        if (material != null)
        {
            line.material = material;
        }
        line.color = lineColor;
        line.continuousTexture = true;
        line.maxWeldDistance = maxWieldDistance;

        var pos = line.rectTransform.position;
        // A shift left by 2.5% of the width is half of the extra 5% span, so the wave runs past
        // both screen edges by the same amount.
        line.rectTransform.position = pos - Vector3.right * (float)Screen.width * 0.025f;

        line.Draw();

        StartCoroutine(WaveIdleAnimation());
    }

    void LateUpdate()
    {
        time += Time.deltaTime;
        // Wraps time once the phase time·speed·horizontalStretchFactor passes 360 degrees; speed
        // 10 with stretch 1 wraps after 36 s. With a stretch of 0 the limit is infinite and time
        // never wraps.
        if (time * speed > 360.0f / horizontalStretchFactor)
        {
            time = 0.0f;
        }

        for (int i = 0; i < line.points2.Count; i++)
        {
            Vector2 p = line.points2[i];
            // x maps to degrees over the 1.05-width span, the phase time·speed is added, and the
            // sum is scaled by horizontalStretchFactor. horizontalOffset is added twice, once to x
            // in pixels and once to the phase in degrees. The idle fields shift x and add to the
            // amplitude.
            p.y = Mathf.Sin(((p.x + horizontalOffset + idleHorizontalOffset) * 360.0f / (Screen.width * 1.05f) + time * speed + horizontalOffset) * Mathf.Deg2Rad * horizontalStretchFactor) * (verticalStretchFactor + idleVerticalStretchFactor) * Screen.height / 4.0f + verticalOffset * Screen.height;
            line.points2[i] = p;
        }
        // Set again every frame so that changes to maxWieldDistance take effect while running.
        line.maxWeldDistance = maxWieldDistance;
        line.Draw();
    }

    public WaveSetup GetCurrentSetup()
    {
        // Returns a new object, so the caller can change it without affecting this wave.
        return new WaveSetup() { verticalStretchFactor = verticalStretchFactor, horizontalStretchFactor = horizontalStretchFactor, horizontalOffset = horizontalOffset, speed = speed };
    }

    public void SetupWave(WaveSetup waveSetup)
    {
        this.verticalStretchFactor = waveSetup.verticalStretchFactor;
        this.horizontalStretchFactor = waveSetup.horizontalStretchFactor;
        this.horizontalOffset = waveSetup.horizontalOffset;

        // A negative speed means the speed is derived from the stretch as 750·stretch/5, so a
        // stretch of 2 gives 300.
        if (waveSetup.speed < 0)
        {
            this.speed = 750f * this.horizontalStretchFactor / 5f;
        }
        else
        {
            this.speed = waveSetup.speed;
        }
    }

    /// <summary>
    /// Does the same as the WaveSetup overload, with the four values passed separately.
    /// </summary>
    public void SetupWave(float verticalStretchFactor, float horizontalStretchFactor, float horizontalOffset, float speed)
    {
        this.verticalStretchFactor = verticalStretchFactor;
        this.horizontalStretchFactor = horizontalStretchFactor;
        this.horizontalOffset = horizontalOffset;
        if (speed < 0)
        {
            this.speed = 750f * this.horizontalStretchFactor / 5f;
        }
        else
        {
            this.speed = speed;
        }
    }

    public void setTime(float newTime)
    {
        time = newTime;
    }

    public void StopIdleAnimation()
    {
        // Only clears the flag; the coroutine sees it on its next frame, leaves its loop and
        // tweens the idle values back.
        playIdleAnimation = false;
    }

    public void StartIdleAnimation()
    {
        playIdleAnimation = true;
        // The new coroutine then starts its swing from phase 0.
        idleAnimationOffset = 0;
        // An idle animation still running stops here, so only one sets the width and color.
        StopAllCoroutines();
        StartCoroutine(WaveIdleAnimation());
    }

    System.Collections.IEnumerator WaveIdleAnimation()
    {
        // Local phase that shadows the time field, so the idle swing runs apart from the wave's
        // own clock.
        var time = idleAnimationOffset;
        Color color = line.color;
        var lineWidth = idleLineWidth;

        while (playIdleAnimation)
        {
            // Alpha swings by ±1/3 around 0.725, from about 0.39 to 1.06, so the clamp only cuts
            // the top.
            color.a = Mathf.Clamp((Mathf.Sin(time * 2 * Mathf.PI)/3f) + (5f/8f) + 0.1f, 0f, 1f);
            // Width swings by ±10·idleVibrate around the rest width, the horizontal offset by
            // ±10·idleVibrate with a period three times as long, and the amplitude by
            // ±0.025·idleVibrate.
            line.lineWidth = lineWidth + (Mathf.Sin(time * 2 * Mathf.PI) * 10f * idleVibrate);
            idleHorizontalOffset = Mathf.Sin((time / 3) * 2 * Mathf.PI) * 10f * idleVibrate;
            idleVerticalStretchFactor = Mathf.Sin(time * 2 * Mathf.PI) * 0.025f * idleVibrate;
            line.color = color;
            // With idleSpeed 1 the phase moves at half real time, so the alpha, width and stretch
            // cycles take 2 s and the horizontal one takes 6 s.
            time += Time.deltaTime * 0.5f * idleSpeed;
            line.Draw();
            yield return null;
        }

        // Once the loop ends, tweens bring alpha to 1, the idle fields to 0 and the width to its
        // rest value over 5 s.
        DOTween.ToAlpha(() => line.color, x => line.color = x, 1f, 5f);
        DOTween.To(() => idleHorizontalOffset, x => idleHorizontalOffset = x, 0, 5f);
        DOTween.To(() => idleVerticalStretchFactor, x => idleVerticalStretchFactor = x, 0, 5f);
        DOTween.To(() => line.lineWidth, x => line.lineWidth = x, lineWidth, 5f);
    }
}

/// <summary>
/// Serializable bundle of the four wave values, with the same ranges as VectrosityWave; + and -
/// work field by field, so differences between setups can be worked out and added back.
/// </summary>
[System.Serializable]
public class WaveSetup
{
    [Range(0, 1)]
    public float verticalStretchFactor;

    [Range(0, 5)]
    public float horizontalStretchFactor;

    [Range(-250, 250)]
    public float horizontalOffset;

    [Range(0, 1000)]
    public float speed;

    public WaveSetup() { }
    public WaveSetup(float verticalStretchFactor, float horizontalStretchFactor, float horizontalOffset, float speed)
    {
        this.verticalStretchFactor = verticalStretchFactor;
        this.horizontalStretchFactor = horizontalStretchFactor;
        this.horizontalOffset = horizontalOffset;
        this.speed = speed;
    }

    /// <summary>
    /// Each operator returns a new WaveSetup and leaves both operands unchanged. Results are not
    /// clamped to the Range limits, which only affect the inspector; speed 300 minus 100 gives 200.
    /// </summary>
    public static WaveSetup operator +(WaveSetup left, WaveSetup right)
    {
        return new WaveSetup(left.verticalStretchFactor + right.verticalStretchFactor, left.horizontalStretchFactor + right.horizontalStretchFactor, left.horizontalOffset + right.horizontalOffset,
            left.speed + right.speed);
    }

    public static WaveSetup operator -(WaveSetup left, WaveSetup right)
    {
        return new WaveSetup(left.verticalStretchFactor - right.verticalStretchFactor, left.horizontalStretchFactor - right.horizontalStretchFactor, left.horizontalOffset - right.horizontalOffset,
            left.speed - right.speed);
    }
}
