/*
 * Plays a timed intro sequence that shows module loading messages and ends with an accept button.
 * StartAnimation fills the localized text containers and launches AnimateText, which paces every
 * step with its own waits while small helper coroutines and DOTween tweens type, erase and blink
 * the labels in parallel. The button data in _vo is shared: AnimateText gives it text and style,
 * and Click marks it chosen and applies it to the same button again. Continue then hands control
 * back through the callback stored by AnimateText and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BriraTro;
using DG.Tweening;

public class ModuleLoadingScreen : WonderSingleton<ModuleLoadingScreen>
{
    [SerializeField]
    private Text textField_Left;
    [SerializeField]
    private Text textField_Right;
    [SerializeField]
    private Text textField_Dots;
    [SerializeField]
    private Text textField_Hello;
    [SerializeField]
    private Text textField_Cursor;

    [SerializeField]
    private CanvasGroup cgSystemMessages;

    [SerializeField]
    private ES_Decision_Button button;

    /// <summary>
    /// Each module has three containers, filled by StartAnimation: its name, its loading status
    /// text and its loaded status text.
    /// </summary>
    private Text_Container connection;
    private Text_Container connection_loading;
    private Text_Container connection_loaded;

    private Text_Container voicemod;
    private Text_Container voicemod_loading;
    private Text_Container voicemod_loaded;

    private Text_Container heartrate;
    private Text_Container heartrate_loading;
    private Text_Container heartrate_loaded;

    private Text_Container hello;

    private Text_Container connect;

    /// <summary>
    /// Reused by AnimateText and Click, so the chosen state is applied to the same text and style
    /// that were shown.
    /// </summary>
    private ES_Decision_Button.ButtonVO _vo = new ES_Decision_Button.ButtonVO();

    /// <summary>
    /// Set when AnimateText starts and called once by Continue with an empty string.
    /// </summary>
    private System.Action<string> callback;


    /// <summary>
    /// Seconds Continue waits after the click before enabling the in-game buttons and calling back.
    /// </summary>
    [SerializeField]
    private float waitAfterButtonPress = .2f;


    // Use this for initialization
    public void Start()
    {
        // A zero-duration fade hides the system messages at once so AnimateText can fade them in;
        // the button stays invisible until the end of the sequence.
        cgSystemMessages.DOFade(0, 0);
        button.GetComponent<CanvasGroup>().alpha = 0;
    }

    public void StartAnimation(System.Action<string> callback)
    {
        // connection
        connection                  = GeneralTranslationHolder.I.GetText("Intro_Connection");
        connection_loading          = GeneralTranslationHolder.I.GetText("Intro_Connection_loading");
        connection_loaded           = GeneralTranslationHolder.I.GetText("Intro_Connection_loaded");

        // channel 1 - voiceMod
        voicemod                    = GeneralTranslationHolder.I.GetText("Intro_VoiceMod");
        voicemod_loading            = GeneralTranslationHolder.I.GetText("Intro_VoiceMod_loading");
        voicemod_loaded             = GeneralTranslationHolder.I.GetText("Intro_VoiceMod_loaded");

        // hartrate
        heartrate                   = GeneralTranslationHolder.I.GetText("Intro_HeartRate");
        heartrate_loading           = GeneralTranslationHolder.I.GetText("Intro_HeartRate_loading");
        heartrate_loaded            = GeneralTranslationHolder.I.GetText("Intro_HeartRate_loaded");

        // When the channel_1 story exists, the greeting is the first line of the first edge of its
        // first node; otherwise a translated fallback text is used.
        if(Story_Holder.GetHolder("channel_1") != null)
        {
            // hello
            hello                       = Story_Holder.GetHolder("channel_1").GetFirstNode().edges[0].content.lines[0].text;
        }
        else
        {
            hello = GeneralTranslationHolder.I.GetText("Intro_Hello");
        }

        // connect button
        connect                     = GeneralTranslationHolder.I.GetText("Intro_AcceptConReq");


        StartCoroutine(AnimateText(callback));
    }

    private IEnumerator Testings()
    {
        HeartMonitorManager.I.SetMood(HeartMonitorManager.HeartRate.Normal);
        HeartMonitorManager.I.FadeIn();
        yield return new WaitForSeconds(3f);
        HeartMonitorManager.I.FadeOut();
        yield return new WaitForSeconds(3f);
        HeartMonitorManager.I.FadeIn();

    }

    /// <summary>
    /// The started coroutines each return after about a frame or run on their own, so the waits
    /// here set the timeline: the connection text is switched at 0 s, marked loaded at 3 s, blinked
    /// at 4 s, and the voice module starts at 5 s.
    /// </summary>
    private IEnumerator AnimateText(System.Action<string> callback)
    {
        this.callback = callback;

        // start module loading sequence
        Sound_Manager.I.PlaySound(IntroSounds.loop_bg_moduleLoading, true, string.Empty);
        cgSystemMessages.DOFade(1, 1f);

        // Trims and refills the dots label for about 4 seconds of accumulated frame time,
        // alongside the steps below.
        StartCoroutine(AnimateDots(4));

        // The right label gets the module name, and the left label is typed with its loading
        // status.
        StartCoroutine(SwitchText(connection_loading.GetText(), connection.GetText()));
        
        yield return new WaitForSeconds(3f);
        // Erases the left label one character at a time, then types the loaded status.
        StartCoroutine(ChangeText(connection_loaded.GetText()));


        yield return new WaitForSeconds(1f);

        // The fade out to 0 takes 0.2 s and loops 3 times, then the fade back to 1 takes 0.4 s, so
        // the blink ends after about 1 s, matching the next wait.
        StartCoroutine(BlinkCanvasGroupText(.4f, 3));

        yield return new WaitForSeconds(1f);

        StartCoroutine(SwitchText(voicemod_loading.GetText(), voicemod.GetText()));



        // channel 1 - voiceMod
        yield return new WaitForSeconds(4f);
        // The channel_1 message effect fades in at the moment the voice module reports loaded.
        IncomingMessageEffectManager.I.AnimateFadeIn("channel_1");
        StartCoroutine(ChangeText(voicemod_loaded.GetText()));
        Sound_Manager.I.PlaySound(Beeps.fx_voiceModuleInitialize);

        // synth voice is 2.56sec
        yield return new WaitForSeconds(2.56f);

        StartCoroutine(BlinkCanvasGroupText(.4f, 3));

        // channel 1 - heartRate
        yield return new WaitForSeconds(1f);
        StartCoroutine(SwitchText(heartrate_loading.GetText(), heartrate.GetText()));
        yield return new WaitForSeconds(1f);

        // The heart monitor fades in before the heartbeat loop starts; Continue stops that loop.
        HeartMonitorManager.I.SetMood(HeartMonitorManager.HeartRate.Normal);
        HeartMonitorManager.I.FadeIn();
        yield return new WaitForSeconds(2.35f); // FadeIn takes 2.35s

        Sound_Manager.I.PlaySound(HeartBeats.loop_heartbeat_01);

        yield return new WaitForSeconds(.4f);
        StartCoroutine(ChangeText(heartrate_loaded.GetText()));


        yield return new WaitForSeconds(2f);
        StartCoroutine(BlinkCanvasGroupText(.4f, 3));

        yield return new WaitForSeconds(1f);
        
        // The status messages are hidden before the cursor and greeting appear.
        cgSystemMessages.DOFade(0, .2f);

        yield return new WaitForSeconds(.5f);

        // After the cursor is typed, it blinks without end, since -1 loops is infinite in DOTween;
        // each loop fades out over 0.9 s.
        textField_Cursor.DOText("_", .2f).OnComplete(() =>
        {
            StartCoroutine(BlinkText(textField_Cursor, 1.8f, -1));
        });

        yield return new WaitForSeconds(1.5f);

        // message is shown now
        IncomingMessageEffectManager.I.TriggerSpecialAnimation("hello_message", "channel_1");
        textField_Hello.DOText(hello.GetText(), .5f);

        // start typing sfx for message
        Sound_Manager.I.PlaySound(Beeps.fx_writing_02);
        
        yield return new WaitForSeconds(1.5f);

        // button accept
        _vo.textContainer = connect;
        // The accept button uses the dictating machine style and is faded in only after its
        // content is set.
        _vo.style = Styles.I.GetStyle(ES_Message.MessageStyle.DICTATING_MACHINE);
        button.SetContent(_vo);

        // fade in accept button
        button.GetComponent<CanvasGroup>().DOFade(1f, .2f);
    }

    /// <summary>
    /// Returns after one frame while the tweens keep running; with the defaults, three fade-outs of
    /// 0.2 s each are followed by one fade-in of 0.4 s.
    /// </summary>
    private IEnumerator BlinkCanvasGroupText(float speed = .4f, int loops = 3)
    {

        cgSystemMessages.DOFade(0, speed / 2).OnComplete(() =>
        {

            cgSystemMessages.DOFade(1, speed);

        }).SetLoops(loops);

        yield return null;

    }

    private IEnumerator BlinkText(Text _text, float speed = .4f, int loops = 3)
    {

        _text.DOFade(0, speed / 2).OnComplete(() =>
        {

            _text.DOFade(1, speed);

        }).SetLoops(loops);

        yield return null;
    }

    /// <summary>
    /// When the label is empty, it is set to three dots and faded in over 0.5 s. Otherwise one
    /// trailing character is removed on each pass, which happens about once a frame because the
    /// 0.0065 s wait is shorter than a frame.
    /// </summary>
    private IEnumerator AnimateDots(float _duration)
    {

        string _curText = null;
        float _t = 0;


        while (true)
        {
            _t += Time.deltaTime;

            if (_t > _duration)
                break;

            if (textField_Dots.text.Length == 0)
            {
                textField_Dots.DOFade(0, .01f).OnComplete(() =>
                {
                    textField_Dots.text = "...";
                    textField_Dots.DOFade(1, .5f);
                });
                yield return new WaitForSeconds(.5f);
            }
            else
            {
                _curText = textField_Dots.text.Substring(0, textField_Dots.text.Length - 1);

                textField_Dots.DOText(_curText, .0075f, false).OnComplete(() =>
                {
                });
            }

            yield return new WaitForSeconds(.0065f);
        }


        yield return null;
    }

    /// <summary>
    /// The left label is erased only when it has visible characters; text of only whitespace is
    /// replaced directly.
    /// </summary>
    private IEnumerator ChangeText(string leftText)
    {
        Sound_Manager.I.PlaySound(Beeps.fx_writing_02);

        var _curTextLeft = textField_Left.text;

        if (_curTextLeft != null && _curTextLeft.Trim().Length > 0)
        {
            // we have content here
            while (true)
            {
                // This ends the erase loop once every character is gone, one character removed per
                // pass.
                if (textField_Left.text.Length == 0)
                    break;


                _curTextLeft = textField_Left.text.Substring(0, textField_Left.text.Length - 1);
                textField_Left.DOText(_curTextLeft, .005f, false).OnComplete(() =>
                {
                });


                yield return new WaitForSeconds(.0045f);
            }
        }

        // The new text is typed over 0.3 s, and the sound starts with it.
        textField_Left.DOText(leftText, .3f).SetDelay(0);
        Sound_Manager.I.PlaySound(Beeps.fx_writing_01);

        yield return null;
    }

    /// <summary>
    /// The steps are chained through callbacks: a 0.2 s delay, a 0.1 s fade out, the label swap, a
    /// 0.1 s delay and a 0.2 s fade in, then a 0.5 s delay. The left text therefore starts typing
    /// about 1.1 s after the call and is complete at about 1.4 s.
    /// </summary>
    private IEnumerator SwitchText(string leftText, string rightText)
    {
        cgSystemMessages.DOFade(0, .1f).SetDelay(.2f).OnComplete(() =>
        {
            textField_Right.text = rightText;
            textField_Left.text = string.Empty;

            cgSystemMessages.DOFade(1, .2f).SetDelay(.1f).OnComplete(() =>
            {
                textField_Left.DOText(leftText, .3f).SetDelay(.5f).OnStart(() =>
                {
                    Sound_Manager.I.PlaySound(Beeps.fx_writing_01);
                });
            });
        });

        yield return null;
    }

    /// <summary>
    /// A null loadingText returns text, and a null text returns loadingText alone. Otherwise the
    /// result is "[ ", the colored loading text, " ] " and then text, e.g. "[ " + colored "loading"
    /// + " ] Voice".
    /// </summary>
    private string BuildString(string loadingText, string text)
    {
        if (loadingText == null)
            return text;

        if (text == null)
            return string.Empty + loadingText + string.Empty;

        string startString = "[ ";
        string middleString = StringExtensions.LoadingModuleColor(loadingText);


        string endString = " ] " + text;

        string composition = startString + middleString + endString;

        return composition;
    }

    /// <summary>
    /// Marks the shared button data as animated and chosen, applies it again, and starts the
    /// hand-over.
    /// </summary>
    public void Click()
    {

        _vo.animate = true;
        _vo.selectState = ES_Decision_Button.ButtonState.chosen;

        button.SetContent(_vo);

        StartCoroutine(Continue());
    }

    /// <summary>
    /// The heartbeat stops at once, and the messages fade out over 1 s while the wait for
    /// waitAfterButtonPress runs.
    /// </summary>
    private IEnumerator Continue()
    {
        Sound_Manager.I.StopSound(HeartBeats.loop_heartbeat_01, 0, false);
        Sound_Manager.I.PlaySound(Beeps.fx_chosen);
        
        cgSystemMessages.DOFade(0, 1f);

        yield return new WaitForSeconds(waitAfterButtonPress);

        UI_IngameButtonElementsManager.I.ToggleUIButtons(true);


        // A Click before StartAnimation leaves no callback, so none is called.
        if(callback != null)
            callback(string.Empty);

        // Unity destroys the object at the end of the frame, so the sound stop below still runs.
        Destroy(this.gameObject);

        Sound_Manager.I.StopSound(IntroSounds.loop_bg_moduleLoading, true, string.Empty);
    }
}
