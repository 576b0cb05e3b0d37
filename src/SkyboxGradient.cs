/*
 * Colors the three UI images that make up the sky gradient according to the game's mood. It
 * registers with MoodManager; SetMood and SetMoodsOverTime build a master DOTween sequence that
 * fades each image to the colors set for each mood in turn, with per-image delays optionally
 * drawn, one entry at a time, from a list. When useWaberGefuddel is set, a Perlin-noise jitter
 * runs in Update once the sequence ends. OverrideMood and ResetMood pause the sequence, show
 * another mood's colors at once above sibling elements, then resume the sequence (or, once it has
 * ended, put its last mood's colors back) and restore the order.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkyboxGradient : MonoBehaviour, I_MoodEffect
{

    private const string SHADERBOTTOMCOLOR = "_Color1";
    private const string SHADERTOPCOLOR = "_Color2";

    [SerializeField] private float colorShiftSpeed = 1f;
    /// <summary>
    /// Entered on a 0–255 scale and divided by 255, so 51 gives a jitter of at most ±0.1 per
    /// channel.
    /// </summary>
    [SerializeField, Range(0f, 255f)] private float colorShiftMagnitude = 1f;
    /// <summary>
    /// Seconds over which the jitter ramps from none to full after shifting starts.
    /// </summary>
    [SerializeField] private float timeToFullShifting = 1f;
    [SerializeField] private float transitionTimeDefault = 2f;

    [Header("Animatable References")]
    [SerializeField] Image moodImgTop = default;
    [SerializeField] Image moodImgLeft = default;
    [SerializeField] Image moodImgBot = default;

    /// <summary>
    /// Index of the next unused entry in delaysForMoodsFromBeginning. It only grows, so each entry
    /// is applied to exactly one transition.
    /// </summary>
    private int delaysForMoodsCurrentIndex = 0;

    [Header ("Color Shift (deprecated)")]
    [SerializeField] bool useWaberGefuddel = default;
    [SerializeField] bool shiftColorsAlways = default;

	[Header ("Mood Animations")]
	[SerializeField] SharedDelay[] delaysForMoodsFromBeginning = default;
	[SerializeField] GradientByMood[] gradientByMood = default;

    private bool shiftColors = false;
    private float shiftingTime;
    private Color topColor;
    private Color bottomColor;
    private Color leftColor;
    /// <summary>
    /// Random Perlin sample rows, one per color channel, so the three channels drift independently
    /// and differently on each run.
    /// </summary>
    private Vector3 noiseOffsetValues;
    /// <summary>
    /// The current mood transition. It is replaced by each SetMoodsOverTime call and paused or
    /// resumed by the override methods.
    /// </summary>
    private Sequence masterSequence;
    /// <summary>
    /// Sibling position saved by OverrideMood for ResetMood to restore.
    /// </summary>
    private int siblingIndex;
    /// <summary>
    /// The last mood of the current transition, whose colors ResetMood puts back once it has ended.
    /// </summary>
    private MoodHandler.Mood lastMood;

    [System.Serializable]
    public class GradientByMood
    {
        public MoodHandler.Mood mood;
        public Gradient gradient;
    }

    [System.Serializable]
    public struct Gradient
    {
        public Color topColor;
        public Color bottomColor;
        public Color leftColor;
        public float colorAnimatorSpeedMultiplier;
        public SharedDelay delays;

        /// <summary>
        /// Fallback for moods with no entry; only the three colors and no delays are set, and every
        /// other field keeps its default.
        /// </summary>
        public static Gradient White
        {
            get
            {
                return new Gradient()
                {
                    topColor = Color.white,
                    leftColor = Color.white,
                    bottomColor = Color.white,
                    delays = SharedDelay.NoDelay,
                };
            }
        }
    }

    [System.Serializable]
    public class SharedDelay
    {
        [Range(0, 1)] public float topFadeDelay;
        [Range(0, 1)] public float bottomFadeDelay;
        [Range(0, 1)] public float leftFadeDelay;

        public static SharedDelay NoDelay
        {
            get
            {
                SharedDelay d = new SharedDelay();
                d.topFadeDelay = 0f;
                d.bottomFadeDelay = 0f;
                d.leftFadeDelay = 0f;
                return d;
            }
        }

        public override string ToString()
        {
            return string.Format("[SharedDelay: T: {0} - B: {1} - L: {2}]", topFadeDelay, bottomFadeDelay, leftFadeDelay);
        }
    }

    public struct FadingTimes
    {
        public float totalTime;
        public float topColorFadeDelayPercent;
        public float bottomColorFadeDelayPercent;
        public float leftColorFadeDelayPercent;
    }


    /// <summary>
    /// Captures the images' starting colors as the jitter base, then starts from mood none with the
    /// default transition time.
    /// </summary>
    void Start()
    {
        MoodManager.I.AddMoodEffect(this);

        noiseOffsetValues = new Vector3(Random.Range(0, 1000), Random.Range(0, 1000), Random.Range(0, 1000));

        if (moodImgTop != null)
            topColor = moodImgTop.color;
        if (moodImgBot != null)
            bottomColor = moodImgBot.color;
        if (moodImgLeft != null)
            leftColor = moodImgLeft.color;

        //begin on none
        SetMood(MoodHandler.Mood.none);
    }

    void OnDestroy()
    {
        MoodManager.I.RemoveMoodEffect(this);
    }

    /// <summary>
    /// With jitter on, colors vary around the captured base once a transition has ended. If
    /// shiftColorsAlways is set, they vary around whatever the images currently show, even
    /// mid-transition.
    /// </summary>
    void Update()
	{
        if (!useWaberGefuddel) return;
        
        
        if (shiftColors)
        {
            MixStaticColors();
        }
        else if(shiftColorsAlways)
        {
            MixCurrentColors();
        }


	}
    void MixStaticColors()
    {
        if (moodImgTop != null)
            moodImgTop.color = MixColorWithNoise(topColor);
        if (moodImgBot != null)
            moodImgBot.color = MixColorWithNoise(bottomColor);
        if (moodImgLeft != null)
            moodImgLeft.color = MixColorWithNoise(leftColor);
    }

    /// <summary>
    /// Each frame's result becomes the next frame's input, so the offsets build up into a random
    /// walk instead of swinging around a fixed color.
    /// </summary>
    void MixCurrentColors()
    {
        if (moodImgTop != null)
            moodImgTop.color = MixColorWithNoise(moodImgTop.color);
        if (moodImgBot != null)
            moodImgBot.color = MixColorWithNoise(moodImgBot.color);
        if (moodImgLeft != null)
            moodImgLeft.color = MixColorWithNoise(moodImgLeft.color);
    }

    private Color MixColorWithNoise(Color targetColor)
    {
        // Noise time advances on every call, and the Mix methods call this once per assigned
        // image, so with three images the clock runs three times faster than real time. Unscaled
        // time keeps the jitter going while the game is paused.
        shiftingTime += Time.unscaledDeltaTime;
        float time = shiftingTime;
        time *= colorShiftSpeed;

        // PerlinNoise gives roughly 0 to 1. Subtracting 0.5 centers it and the magnitude scales
        // it, so a sample of 0.8 with magnitude 51 yields +0.06.
        float redNoise = Mathf.PerlinNoise(time, noiseOffsetValues.x);
        redNoise -= 0.5f;
        redNoise *= colorShiftMagnitude / 255f;

        float greenNoise = Mathf.PerlinNoise(time, noiseOffsetValues.y);
        greenNoise -= 0.5f;
        greenNoise *= colorShiftMagnitude / 255f;

        float blueNoise = Mathf.PerlinNoise(time, noiseOffsetValues.z);
        blueNoise -= 0.5f;
        blueNoise *= colorShiftMagnitude / 255f;

        if (!shiftColorsAlways)
        {
            // With timeToFullShifting 1, the offsets are halved when shiftingTime is 0.5.
            float fadeIn = Mathf.Clamp01(shiftingTime / timeToFullShifting);
            redNoise *= fadeIn;
            greenNoise *= fadeIn;
            blueNoise *= fadeIn;
        }

        // Alpha is kept as is, and the channels are not clamped here.
        targetColor = new Color(targetColor.r + redNoise, targetColor.g + greenNoise, targetColor.b + blueNoise, targetColor.a);
        return targetColor;

    }

    Sequence CreateGradientSequence(Gradient gradient, float transitionTime)
    {
        return CreateDefaultSequence(gradient, transitionTime);
    }

    void startColorShifting()
    {
        // Resets the noise clock so the ramp starts over, and takes the colors the transition
        // ended on as the new base.
        shiftColors = true;
        shiftingTime = 0f;
        if (moodImgTop != null)
        {
            topColor = moodImgTop.color;
        }
        if (moodImgBot != null)
        {
            bottomColor = moodImgBot.color;
        }
        if (moodImgLeft != null)
        {
            leftColor = moodImgLeft.color;
        }
        Debug.Log("starting colorshifting around: " + topColor + " " + bottomColor);
    }
   
    Gradient GradientForMood(MoodHandler.Mood mood)
    {
        // The first entry for a mood wins; a mood with no entry falls back to white.
        foreach (GradientByMood gDM in gradientByMood)
        {
            if (mood == gDM.mood)
                return gDM.gradient;
        }
        return Gradient.White;
    }

    Sequence CreateDefaultSequence(Gradient gradient, float transitionTime)
    {
        Sequence s = DOTween.Sequence();
        // A remaining shared delay replaces the gradient's own delays for this transition only.
        var d = GetSharedDelay(transitionTime);
        if (d != null)
			gradient.delays = d;


		if (moodImgTop) {
			// Each tween waits its delay and then runs for the rest of the transition, so all
			// images arrive together at transitionTime: 2 s with a 0.5 s delay gives a 1.5 s fade.
			// Inserting at 0 runs the three in parallel.
			var topColorFadeIn = moodImgTop.DOColor (gradient.topColor, transitionTime - gradient.delays.topFadeDelay).SetDelay (gradient.delays.topFadeDelay);
			s.Insert (0, topColorFadeIn);
		}
        if (moodImgBot) {
			var bottomColorFadeIn = moodImgBot.DOColor (gradient.bottomColor, (transitionTime - gradient.delays.bottomFadeDelay)).SetDelay (gradient.delays.bottomFadeDelay);
			s.Insert (0, bottomColorFadeIn);
		}
		if (moodImgLeft) {
			var leftColorFadeIn = moodImgLeft.DOColor(gradient.leftColor, (transitionTime - gradient.delays.leftFadeDelay)).SetDelay(gradient.delays.leftFadeDelay);
			s.Insert(0, leftColorFadeIn);
		}
        
        return s;
    }

    SharedDelay GetSharedDelay(float totalTime)
    {
        // Once the list is used up, null tells the caller to keep the gradient's own delays.
        if (delaysForMoodsCurrentIndex >= delaysForMoodsFromBeginning.Length)
        {
            return null;
        }

        SharedDelay sD = delaysForMoodsFromBeginning[delaysForMoodsCurrentIndex++];
        // Scaling happens in place on the stored entry, so a fraction of 0.25 over 2 s becomes 0.5
        // s; the index advance above keeps the same entry from being scaled twice.
        sD.topFadeDelay *= totalTime;
        sD.bottomFadeDelay *= totalTime;
        sD.leftFadeDelay *= totalTime;
        return sD;
    }

    
    public void SetMood(MoodHandler.Mood mood)
    {
        if (Debug_Settings.I.showDetailedDebugLogs)
        {
            Debug.Log(("Setting mood: " + mood).Yellow());
        }
        // Wrapped as a one-item list, so the whole default time goes to this one mood.
        SetMoodsOverTime(new List<MoodHandler.Mood>() { mood }, transitionTimeDefault);
    }

    public void SetMoodsOverTime(List<MoodHandler.Mood> moods, float totalTime)
    {
        if (Debug_Settings.I.showDetailedDebugLogs)
        {
            foreach (var m in moods)
            {
                Debug.Log(m);
            }
        }
        // Killing the previous sequence fires its OnKill handler, which may turn jitter back on.
        // shiftColors is cleared again below, once the new sequence exists.
        masterSequence.Kill();
        masterSequence = DOTween.Sequence();

        // Time is split evenly and the transitions are appended, so three moods over 6 s take 2 s
        // each, in order. An empty list produces an empty sequence.
        float splittedTime = totalTime / moods.Count;
		for (int i = 0; i < moods.Count; i++) {
			Gradient gradient = GradientForMood (moods [i]);
			lastMood = moods [i];
			masterSequence.Append (CreateGradientSequence (gradient, splittedTime));
		}

        if (!useWaberGefuddel)
            return;
        
        shiftColors = false;
        // Jitter resumes from the final colors whether the transition completes or is cut short.
        masterSequence.OnComplete(startColorShifting).OnKill(startColorShifting);
    }
    
    //these functions override certain mood positions to change visuals without altering the current mood state
	public void OverrideMood(MoodHandler.Mood mood) 
	{
        // Pausing keeps the transition's position so ResetMood can resume it; the mood state
        // itself is left unchanged.
        masterSequence.Pause();
        // The jitter would draw its base colors over the override; ResetMood starts it again.
        shiftColors = false;
        Gradient gradientTemp = GradientForMood(mood);
        if (moodImgTop != null)
        {
            moodImgTop.color = gradientTemp.topColor;
        }
        if (moodImgBot != null)
        {
            moodImgBot.color = gradientTemp.bottomColor;
        }
        if(moodImgLeft != null)
        {
            moodImgLeft.color = gradientTemp.leftColor;
        }
        siblingIndex = GetComponent<RectTransform>().GetSiblingIndex();
        // As the last sibling, the overridden sky draws over the other children of the same
        // parent.
        GetComponent<RectTransform>().SetAsLastSibling();
    }

	public void ResetMood() {
        masterSequence.Play();
        // A transition that has already ended draws no more: the colors of its last mood are put
        // back, and the jitter starts again around them.
        if (!masterSequence.IsPlaying())
        {
            Gradient gradient = GradientForMood(lastMood);
            if (moodImgTop != null)
                moodImgTop.color = gradient.topColor;
            if (moodImgBot != null)
                moodImgBot.color = gradient.bottomColor;
            if (moodImgLeft != null)
                moodImgLeft.color = gradient.leftColor;
            if (useWaberGefuddel)
                startColorShifting();
        }
        // Restores the position saved by OverrideMood; without an earlier override this is 0.
        GetComponent<RectTransform>().SetSiblingIndex(siblingIndex);
    }

   
}
