/*
 * Shows three translated news snippets one after another when the welcome screen manager asks this
 * screen to fade in. Start registers FadeNews as the manager's callback, hides the texts at once
 * and fills them from the translation holder after CSV cleanup. Fading in chains Fade1 to Fade2 to
 * Fade3, since each fade-in's completion starts the next. Meanwhile a TypefaceAnimator plays on
 * each text, and when it finishes, a coroutine removes that animator and schedules a last
 * fade-out. Fading out hides the whole CanvasGroup in 0.05 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class NewsSnippetsIntroScreen : MonoBehaviour
{
    [SerializeField]
    public Text text1;
    [SerializeField]
    public Text text2;
    [SerializeField]
    public Text text3;

    Text_Container tc1;
    Text_Container tc2;
    Text_Container tc3;
    // Use this for initialization
    void Start()
    {
        WonderSingleton<WelcomeScreenManager>.I.OnFadeNewsSnippetIntroScreen = FadeNews;
        // Zero-duration fades make the texts invisible right away, so nothing shows before
        // FadeNews(true).
        text1.DOFade(0, 0f);
        text2.DOFade(0, 0f);
        text3.DOFade(0, 0f);

        tc1 = GeneralTranslationHolder.I.GetText("News_snippet_1");
        tc2 = GeneralTranslationHolder.I.GetText("News_snippet_2");
        tc3 = GeneralTranslationHolder.I.GetText("News_snippet_3");

        text1.text = CSVExportFormatter.RemoveCSVErrors(tc1.GetText(), true, true, true);
        text2.text = CSVExportFormatter.RemoveCSVErrors(tc2.GetText(), true, true, true);
        text3.text = CSVExportFormatter.RemoveCSVErrors(tc3.GetText(), true, true, true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FadeNews(bool enable)
    {
        if (!enable)
        {
            // This branch only runs when enable is false, so the ternaries always choose alpha 0
            // and 0.05 s.
            GetComponent<CanvasGroup>().DOFade(enable ? 1 : 0, enable ? 0.2f : 0.05f).SetEase(Ease.InOutQuad);
        }
        else
        {
            Fade1();
        }
    }

    void Fade1()
    {
        float waitTime = 0.5f;
        // The fade-in waits 0.5 s and then takes 2.2 s. Its completion, about 2.7 s in, starts a
        // fade-out after 0.3 s and starts Fade2.
        text1.DOFade(1, 2.2f).SetEase(Ease.InOutQuad).OnComplete(delegate ()
        {
            text1.DOFade(0, 1.5f).SetDelay(0.3f);
            Fade2();
        }).SetDelay(waitTime);
        text1.transform.DOBlendableMoveBy(new Vector3(1, 1) * 3.2f, 4.6f).SetDelay(waitTime);
        var typefaceAnimator = text1.GetComponent<TypefaceAnimator>();
        // The end of the typeface animation, not the alpha tween, starts the coroutine that
        // removes the animator and fades the text out.
        typefaceAnimator.onComplete.AddListener(() =>
            {
                StartCoroutine(FadeOut1Co());
            });
        typefaceAnimator.Play();
    }
    void Fade2()
    {
        float waitTime = 0;
        // Fade2 starts with no delay, because it is only called when text1 has finished fading in.
        text2.DOFade(1, 2f).SetEase(Ease.InOutQuad).OnComplete(delegate ()
        {
            text2.DOFade(0, 1.6f).SetDelay(.1f).OnComplete(delegate ()
            {
            });
            Fade3();
        }).SetDelay(waitTime);
        text2.transform.DOBlendableMoveBy(new Vector3(1, 1) * -3.2f, 5.6f).SetDelay(waitTime);
        var typefaceAnimator = text2.GetComponent<TypefaceAnimator>();
        typefaceAnimator.onComplete.AddListener(() =>
        {
            StartCoroutine(FadeOut2Co());
        });
        typefaceAnimator.Play();
    }
    void Fade3()
    {
        float waitTime = 0;
        text3.DOFade(1, 1.8f).SetEase(Ease.InOutQuad).OnComplete(delegate ()
        {
            text3.DOFade(0, 2.1f).OnComplete(delegate ()
            {

            }).SetDelay(.5f);
        }).SetDelay(waitTime);
        // text3 also grows by 0.1 on x and y over 5 s, on top of its current scale, while it
        // drifts.
        text3.transform.DOBlendableScaleBy(new Vector3(0.1f, 0.1f), 5f).SetDelay(waitTime);
        text3.transform.DOBlendableMoveBy(new Vector3(1, 1) * 2.2f, 4.6f).SetDelay(waitTime);
        var typefaceAnimator = text3.GetComponent<TypefaceAnimator>();
        typefaceAnimator.onComplete.AddListener(() =>
        {
            StartCoroutine(FadeOut3Co());
        });
        typefaceAnimator.Play();
    }

    IEnumerator FadeOut1Co()
    {
        var anim = text1.GetComponent<TypefaceAnimator>();
        // The animator is removed at once, before the delayed fade-out starts; the coroutine ends
        // after one frame.
        DestroyImmediate(anim);
        text1.DOFade(0, 1.5f).SetDelay(1.8f);
        yield return null;
    }
    IEnumerator FadeOut2Co()
    {
        var anim = text2.GetComponent<TypefaceAnimator>();
        DestroyImmediate(anim);
        text2.DOFade(0, 2.2f).SetDelay(2.5f);
        yield return null;
    }
    IEnumerator FadeOut3Co()
    {
        var anim = text3.GetComponent<TypefaceAnimator>();
        DestroyImmediate(anim);
        text3.DOFade(0, 2.1f).SetDelay(0.9f);
        yield return null;
    }
}
