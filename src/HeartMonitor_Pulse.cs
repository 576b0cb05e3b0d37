/*
 * Shows a heart rate as a pulsing circle image animated with DOTween, plus a tap-triggered text
 * readout of beats per minute. Awake maps each configured rate to its entry and registers with the
 * shared manager. FadeIn sweeps a Vectrosity arc into a ring, grows the image in its place and
 * starts a loop that fires one beat per interval of the current rate. FadeOut stops that loop and
 * plays a chained flatline animation, after which FadeIn may run again. The fadedIn and flatlined
 * flags link these paths with the click handler.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class HeartMonitor_Pulse : MonoBehaviour, I_HeartMonitor
{
    #region Classes
    [System.Serializable]
    class HeartRate
    {
        public HeartMonitorManager.HeartRate heartRate = HeartMonitorManager.HeartRate.Normal;
        public float beatsPerMinute;
    }
    #endregion

    #region UI
    [SerializeField] private Image circleImage;
    [SerializeField] private Canvas circleCanvas;
    #endregion

    #region Other
    [SerializeField] private HeartRate[] heartRates;
    [SerializeField] private CanvasGroup cgText;
    [SerializeField] private Text bpmText;
    #endregion

    #region Values
    [SerializeField] private float innerCircleRadius = 40f;
    [SerializeField] private float circleThickness = 5f;
    [SerializeField] private float waveTime = .5f;

    [SerializeField] private Color baseColor = Color.white;
    #endregion

    #region Private
    /// <summary>
    /// Filled from the inspector array in Awake; a rate listed twice makes Dictionary.Add throw.
    /// </summary>
    private Dictionary<HeartMonitorManager.HeartRate, HeartRate> bpmPerHeartRate = new Dictionary<HeartMonitorManager.HeartRate, HeartRate>();

    private HeartRate currentHeartRate;

    private Canvas parentCanvas;

    private Vectrosity.VectorLine circleCenter;
    private Vectrosity.VectorLine circlePulse1;
    private Vectrosity.VectorLine circlePulse2;

    private bool fadedIn;
    private bool flatlined;

    #endregion

    #region Monobehaviour
    void Awake()
    {
        HeartMonitorManager.I.AddNewHeartMonitor(this);

        // Zero-length tweens hide the circle and the text until FadeIn or a click shows them.
        circleImage.transform.DOScale(0, 0);
        cgText.DOFade(0, 0);

        foreach (var heartRate in heartRates)
        {
            bpmPerHeartRate.Add(heartRate.heartRate, heartRate);
        }

        SetMood(HeartMonitorManager.I.currentHeartrate);
    }

    public void FadeIn()
    {
        // fadedIn stays true until the flatline sequence ends, so repeated calls and calls during
        // FadeOut are ignored.
        if (fadedIn) return;

        fadedIn = true;
        StartCoroutine(FadeInCo());
    }

    IEnumerator FadeInCo()
    {
        if(circleCenter == null)
        {
            circleCenter = SetupLine ();
            circlePulse1 = null;
            circlePulse2 = null;
        }

        yield return new WaitForSeconds (.1f);

        // Grows the arc 6 degrees per step, 60 steps to a full ring. Each wait is waveTime/360,
        // about 0.0014 s for 0.5, which is shorter than a frame. The sweep therefore advances
        // about once per frame while Update redraws it.
        for (int i = 0; i < 360; i += 6)
        {
            circleCenter.MakeArc(CalculateCenter(), innerCircleRadius, innerCircleRadius, 0, i + 6, 60);

            yield return new WaitForSeconds (waveTime / 360);
        }
        
        // The ring shrinks away as the image circle grows in its place, and the beat loop starts
        // while they cross.
        circleCenter.drawTransform.DOScale(0, .2f);
        circleImage.transform.DOScale(1, waveTime);

        StartCoroutine (VisualizeBPMs ());
        
        // The ring line is kept for two seconds so its shrink can finish. It is then zeroed, drawn
        // once more and destroyed.
        yield return new WaitForSeconds (2);

        circleCenter.lineWidth = 0;
        circleCenter.Draw ();
        VectorLine.Destroy (ref circleCenter);
    }

    public void FadeOut()
    {
        // Halts the beat loop and any FadeIn sweep still running before the flatline plays.
        StopAllCoroutines();
        flatlined = true;

        // Only tweens targeting the image itself are killed; scale tweens target its transform and
        // keep running.
        circleImage.DOKill(false);
        // Flatline chain: squeeze to 0.7 while dimming to 0.3, then swell to 1.6 and shake twenty
        // 0.1 s loops, about 2 s. Next it squashes Y to 0.1 while stretching X to 6 so the circle
        // reads as a flat line, holds, then shrinks and fades out.
        circleImage.transform.DOScale(0.7f, .35f).SetEase (Ease.OutSine).OnComplete(()=> 
        {
            circleImage.transform.DOScale(1.6f, .2f).SetDelay(.2f).SetEase(Ease.OutBack).OnComplete(()=> 
            {
                circleImage.transform.DOShakeScale(.1f, .15f, 10, 90, true).SetDelay(0).SetLoops(20).OnComplete(()=> 
                {
                    circleImage.transform.DOScaleY(0.1f, .2f).SetDelay(0).OnComplete(()=>
                    {
                        // The flatline sound starts when the squash lands and is stopped by the
                        // final fade.
                        WonderSingleton<BriraTro.Sound_Manager>.I.PlaySound(BriraTro.HeartBeats.loop_flatline);                    
                    });
                    circleImage.transform.DOScaleX(6f, .8f).SetEase(Ease.OutElastic).SetDelay(.15f).OnComplete(()=>
                    {
                        circleImage.transform.DOScale(0.15f, .55f).SetEase(Ease.InOutBack).SetDelay(1.45f).OnComplete(()=>
                        {
                            circleImage.transform.DOScale(0, .2f).SetEase(Ease.InBack).SetDelay(0.15f);
                            circleImage.DOFade(0, .2f).OnComplete(()=> 
                            {
                                // fadedIn is cleared only here, so FadeIn can run again only after
                                // the whole sequence.
                                fadedIn = false; 
                                WonderSingleton<BriraTro.Sound_Manager>.I.StopSound(BriraTro.HeartBeats.loop_flatline);
                            });
                        });
                    });
                });
            });
            circleImage.DOFade(1, .15f).SetEase(Ease.InQuint).SetDelay(.2f);
        });
        circleImage.DOFade(0.3f, .35f).SetEase(Ease.OutSine).OnComplete(()=> 
        {
            
        });
    }

    void Update ()
    {       
        // Pressing H fires a single beat outside the timed loop.
        if(Input.GetKeyDown(KeyCode.H)) StartCoroutine(AnimateBeat());
        if(circleCenter != null)
        {
            // Redraws the ring every frame so the arc grown by FadeInCo is shown.
            circleCenter.Draw ();
        }
    }

    private void OnDestroy() 
    {
        HeartMonitorManager.I.RemoveHeartMonitor(this);

        VectorLine.Destroy (ref circleCenter);
        VectorLine.Destroy (ref circlePulse1);
        VectorLine.Destroy (ref circlePulse2);
    }

    void OnEnable()
    {
        // Unity stops a behaviour's coroutines when its GameObject is deactivated, so the beat
        // loop restarts here on re-enable once faded in.
        if(fadedIn) StartCoroutine(VisualizeBPMs());
    }

    void OnDisable()
    {
        circleImage.transform.DOScale(0, waveTime);

        if(circleCenter != null)
        {
            // Moves each existing line to a tiny circle far off screen so it no longer shows while
            // disabled.
            circleCenter.MakeCircle((Vector2.one * 9999), 1, 60);
            circleCenter.Draw ();
        }

        if(circlePulse1 != null)
        {
            circlePulse1.MakeCircle((Vector2.one * 9999), 1, 60);
            circlePulse1.Draw ();
        }

        if(circlePulse2 != null)
        {
            circlePulse2.MakeCircle((Vector2.one * 9999), 1, 60);
            circlePulse2.Draw ();
        }
    }

    #endregion

    #region Functions
    public void SetMood(HeartMonitorManager.HeartRate heartRate)
    {
        // Flatline and rates missing from the map keep the previous rate, so the beat loop keeps
        // its last interval.
        if(heartRate == HeartMonitorManager.HeartRate.Flatline) return;

        if(bpmPerHeartRate.ContainsKey(heartRate) == false)
        {
            Debug.LogError ("No Heartrate defined for: " + heartRate);
            return;
        }

        currentHeartRate = bpmPerHeartRate[heartRate];
    }
    
    public void SetHeartRatesOverTime(List<HeartMonitorManager.HeartRate> heartRates, float totalTime)
    {

    }

    IEnumerator VisualizeBPMs()
    {
        yield return null;
        if(circleCenter == null)
        {
            circleCenter = SetupLine ();
        }

        while (true)
        {
            // Reads the current rate every beat, so SetMood changes the pace from the next beat
            // on; 120 bpm waits 0.5 s.
            yield return new WaitForSeconds(60 / currentHeartRate.beatsPerMinute);
            StartCoroutine(AnimateBeat());
        }
    }

    IEnumerator AnimateBeat()
    {
        // Finishing the image's pending fades first keeps overlapping beats from stacking their
        // alpha changes.
        circleImage.DOComplete(true);
        // Blendable scale tweens add together, so the -0.075 squeeze and the +0.075 elastic
        // rebound cancel out per beat, even when beats overlap.
        circleImage.transform.DOBlendableScaleBy(new Vector3(-0.075f, -0.075f), 0.2f).OnComplete(()=> 
        {
            circleImage.DOComplete(true);
            circleImage.transform.DOBlendableScaleBy(new Vector3(0.075f, 0.075f), .75f).SetEase(Ease.OutElastic);

            circleImage.DOFade(1f, .2f).SetEase(Ease.OutQuad).OnComplete(()=> 
            {
                circleImage.DOFade(0.75000006f, .4f).SetDelay(.1f);
            }).SetDelay(0.01f);
        }).SetEase(Ease.OutQuad);

        // These waits only lengthen the coroutine; no code runs after them.
        yield return new WaitForSeconds (0.3f);

        yield return new WaitForSeconds (.1f);
        yield return new WaitForSeconds (waveTime);
    }

    VectorLine SetupLine()
    {

        if(parentCanvas == null) parentCanvas = circleCanvas;

        // Sized for 240 points. The lineWidth assignment below replaces the width passed here.
        VectorLine _line = new VectorLine("center", new List<Vector2>(240), circleThickness);
        _line.SetCanvas(parentCanvas);

        _line.drawTransform = circleCanvas.transform;
        _line.color = baseColor;
 
        // Weld joins merge the segment ends so the 60-segment arc reads as one stroke.
        _line.joins = Joins.Weld;

        _line.lineWidth = 4;
        return _line;
    }

    Vector2 CalculateCenter()
    {
        // Arcs are centred on the origin of the draw transform.
        return Vector2.zero;
    }
    #endregion

    #region Clicks
    public void Click_FadeInHeartbeat()
    {
        AppAnalytics.ClickedHeartMonitor();
        
        // A readout is running while the text is non-blank. The final reset to a single space
        // trims to empty, which lets the next click work again.
        if(bpmText.text.Trim().Length > 0) return;

        string _suffix = GeneralTranslationHolder.I.GetText("Info_HeartRate_Suffix").GetText();

        WonderSingleton<BriraTro.Sound_Manager>.I.StopSound(BriraTro.HeartBeats.loop_heartbeat_01);

        // After a flatline the background heartbeat is left alone.
        if(!flatlined) WonderSingleton<BriraTro.Sound_BGLoopManager>.I.FadeHeartbeatByButton();
        cgText.DOFade(1, .2f).OnComplete(()=> 
        {
            StartCoroutine(ChangeText(CurrentBPM(_suffix) + " " + _suffix, bpmText));
            StartCoroutine(RandomBPM(bpmText));

            cgText.DOFade(0, .5f).SetDelay(4f).SetEase (Ease.InOutQuint).OnComplete(()=> 
            {
                bpmText.text =  " ";
            });
        });
    }

    int CurrentBPM(string _stringSuffix)
    {
        int _curBpm = 124;

        switch (currentHeartRate.heartRate)
        {
            case HeartMonitorManager.HeartRate.Low :
                _curBpm = 45;
            break;

            case HeartMonitorManager.HeartRate.Normal :
                _curBpm = 64;
            break;

            case HeartMonitorManager.HeartRate.Medium :
                _curBpm = 88;
            break;

            case HeartMonitorManager.HeartRate.Increased :
                _curBpm = 110;
            break;

            case HeartMonitorManager.HeartRate.SlighlyHigher :
                _curBpm = 142;
            break;

            case HeartMonitorManager.HeartRate.High :
                _curBpm = 176;
            break;

            case HeartMonitorManager.HeartRate.VeryHigh :
                _curBpm = 196;
            break;

            default:
                _curBpm = 124;
            break;
        }

        // While a reading shows, the next value continues from it rather than from the rate's
        // base. The text must hold the number, one separator character and then the suffix. For
        // "64 S" with suffix "S", IndexOf gives 3 and Substring(0, 2) yields "64". Without the
        // suffix, IndexOf is -1 and Substring throws.
        if(bpmText.text.Trim().Length > 0)
        {
            string _curText = bpmText.text;
            _curText = _curText.Substring(0, _curText.IndexOf(_stringSuffix) - 1).Trim();

            _curBpm = int.Parse(_curText);
        }
        
        // Integer Random.Range excludes the max, so this adds -1, 0 or 1, and repeated calls drift
        // the reading by at most one per step.
        _curBpm += UnityEngine.Random.Range(-1, 2);

        return _curBpm;

    }

    IEnumerator RandomBPM(Text _component)
    {
        // Waits past the 0.3 s typing started by ChangeText so the parsed text holds a full
        // reading.
        yield return new WaitForSeconds(0.75f);

        string _cur = _component.text;

        if(_cur == null || _cur.Length == 0) yield break;

        string _suffix = GeneralTranslationHolder.I.GetText("Info_HeartRate_Suffix").GetText();

        for (int i = 0; i < 5; i++)
        {
            // Stops early once the readout has faded and been blanked.
            if(_component.text.Trim().Length == 0) yield break;
            string _new = CurrentBPM(_suffix) + " " + _suffix;
            _component.DOText (_new, .1f);

            // Random.Range(1, 10) gives 1 to 9, so each pause lasts 0.3 to 1.1 s.
            yield return  new WaitForSeconds(.2f + UnityEngine.Random.Range(1, 10) / 10f);
        }

        yield return null;
    }

    IEnumerator ChangeText(string _text, Text _component)
    {
        WonderSingleton<BriraTro.Sound_Manager>.I.PlaySound(BriraTro.Beeps.fx_writing_02);
        // Types the text over 0.3 s with rich-text tags kept whole; both sounds start at the same
        // moment.
        _component.DOText (_text, 0.3f, true).SetDelay(0);
        WonderSingleton<BriraTro.Sound_Manager>.I.PlaySound(BriraTro.Beeps.fx_writing_01);
        yield return null;
    }


    IEnumerator RemoveText(Text _component)
    {
        string _curText = _component.text;
        if(_curText != null && _curText.Trim().Length > 0)
        {
            // Removes one trailing character per pass. The 0.0045 s wait is below a frame, so the
            // text shrinks by about one character per frame.
            while (_component.text.Length != 0)
            {
                if(_component.text.Length == 0)
                break;
                _curText = _component.text.Substring(0, _component.text.Length - 1);
                _component.DOText(_curText, 0.005f).OnComplete(()=> 
                {
                });

                yield return  new WaitForSeconds(0.0045f);
            }
        }
    }

    #endregion
}
