/*
 * Blinks a UI dot between two colours and moves that colour pair and the blink speed from one
 * heart-rate entry to the next over time. Each instance registers with the shared manager on wake
 * and takes its current rate. SetMood sets a new target entry, and SetHeartRatesOverTime lines up
 * a run of entries. Update steps through them, using one clock for the blink and another for the
 * blend toward the target.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HeartMonitor : MonoBehaviour, I_HeartMonitor
{

    #region Vars
    [SerializeField] private HeartMonitorManager.HeartRate startMood;
    [SerializeField] private HeartRateColor[] heartRateColor;
    [SerializeField] private Image dot;
    #endregion

    #region Private
    private Tweener blinking;
    private Sequence masterSequence;

    private Color currentStartColor;
    private Color currentTargetColor;
    private float currentBlinkSpeed;

    private float yoyoAlpha;

    private float time;
    private float yoyoTime;
    /// <summary>
    /// Entries waiting to become the target, taken in order as each blend ends.
    /// </summary>
    private List<HeartRateColor> heartRateColors = new List<HeartRateColor>();

    private HeartRateColor startHeartRateColor;
    private HeartRateColor endHeartRateColor;
    #endregion
    #region Mono
    private void Awake()
    {
        HeartMonitorManager.I.AddNewHeartMonitor (this);
        SetMood(HeartMonitorManager.I.currentHeartrate);
    }

    private void OnDestroy()
    {
        HeartMonitorManager.I.RemoveHeartMonitor(this);
    }

    void Update () 
    {
        if(startHeartRateColor == null) return;

        // The blink phase scales with the blended speed and PingPong folds it into 0..1, so a
        // speed of 2 gives one full there-and-back blink per second.
        yoyoTime += Time.deltaTime * currentBlinkSpeed;
        yoyoAlpha = Mathf.PingPong(yoyoTime, 1);
        dot.color = Color.Lerp(currentStartColor, currentTargetColor, yoyoAlpha);

        if(endHeartRateColor == null) return;
        
        time += Time.deltaTime;
        // Blend fraction toward the target; past 1 the Lerp calls clamp to the target's values.
        var _pct = time / endHeartRateColor.transitionToDuration;
        
        currentStartColor = Color.Lerp(startHeartRateColor.startColor, endHeartRateColor.startColor, _pct);
        currentTargetColor = Color.Lerp(startHeartRateColor.endColor, endHeartRateColor.endColor, _pct);
        currentBlinkSpeed = Mathf.Lerp(startHeartRateColor.blinkSpeed, endHeartRateColor.blinkSpeed, _pct);
        
        if(time > endHeartRateColor.transitionToDuration)
        {
            startHeartRateColor = endHeartRateColor;
            // The finished target becomes the new source. Time keeps the overshoot, so with a 2 s
            // step and time at 2.05 the next blend starts at 0.05.
            endHeartRateColor = heartRateColors.Dequeue();
            
            if(endHeartRateColor == null)
                time = 0;
            else
                time = time - startHeartRateColor.transitionToDuration;
        }

    }
    #endregion

    [Serializable]
    public class HeartRateColor
    {
        public HeartMonitorManager.HeartRate heartRate;
        public Color startColor = Color.white;
        public Color endColor = Color.white;
        public float blinkSpeed;
        public float transitionToDuration;
    }

    public void SetMood(HeartMonitorManager.HeartRate heartRate)
    {
        Debug.Log (("Setting heart rate: " +  heartRate).Yellow());
        SetMood (MoodColorForHeartRate(heartRate));
    }

    public void SetMood(HeartRateColor moodColor)
    {
        // Only the first call sets the source, so later calls blend from the existing source
        // toward the new entry over that entry's transitionToDuration.
        if(startHeartRateColor == null) startHeartRateColor = moodColor;
        endHeartRateColor = moodColor;
    }

    public void SetHeartRatesOverTime(List<HeartMonitorManager.HeartRate> heartRates, float totalTime)
    {
        // Splits the total evenly, so 3 rates over 6 s give 2 s each. The duration is written into
        // the inspector entry itself.
        float individualHeartRateTime = totalTime / heartRates.Count;
        foreach(var heartRate in heartRates)
        {
            var _heartRateColor = MoodColorForHeartRate(heartRate);
            _heartRateColor.transitionToDuration = individualHeartRateTime;

            heartRateColors.Add(_heartRateColor);
        }

        // A queued run starts at once only when nothing is targeted; otherwise it waits for the
        // current blend to end.
        if(endHeartRateColor == null)
            endHeartRateColor = heartRateColors.Dequeue();
    }

    public void FadeIn(){}

    public void FadeOut(){}

    private HeartRateColor MoodColorForHeartRate(HeartMonitorManager.HeartRate heartRate)
    {
        // Returns the first entry whose rate matches, or null. A null target stops the blend part
        // of Update.
        foreach (var hrColor in heartRateColor)
            if(heartRate == hrColor.heartRate) return hrColor;

        return null;
    }
}
