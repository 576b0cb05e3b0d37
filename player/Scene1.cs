// Scene 1: the intro of a first start: headphone hint, news snippets, radio flash and the knob
// screen whose waves are tuned by clicking the knob.
using UnityEngine;
using UnityEngine.UI;

static class Scene1
{
    public static void Build()
    {
        B.Root("WelcomeScreenManager").Add<WelcomeScreenManager>();

        GameObject headphones = B.Root("HeadphoneScreen");
        headphones.Group(0);
        headphones.Add<HeadphoneScreen>();
        headphones.Label("HeadphoneText", "Intro_Headphones");

        GameObject news = B.Root("NewsSnippets");
        news.Group(1);
        Text News(int i)
        {
            GameObject go = news.Child("News_snippet_" + i, 900, 300);
            Text t = go.Text();
            go.Add<TypefaceAnimator>().playOnAwake = false;
            return t;
        }
        news.Add<NewsSnippetsIntroScreen>().Set("text1", News(1), "text2", News(2), "text3", News(3));

        GameObject radio = B.Root("RadioIntro");
        radio.Group(0);
        Image Effect(string name) => radio.Child(name, 100, 10).Image();
        radio.Add<RadioIntroScreen>().Set("effectImg1", Effect("RadioImage"), "effectSpot1", Effect("RadioSpot"),
            "effectLine1", Effect("RadioLine1"), "effectLine2", Effect("RadioLine2"), "effectLine3", Effect("RadioLine3"));

        B.Root("VectorCanvas").Add<Canvas>();
        KnobScreen();
        Scenes.EventSystem();
        B.Activate();
    }

    static void KnobScreen()
    {
        GameObject screen = B.Root("KnobScreen");
        GameObject waves = screen.Child("Waves");
        var controller = waves.Add<WaveControllerAlternative>();
        Color[] colors = { new Color(0.9f, 0.2f, 0.2f), new Color(0.2f, 0.9f, 0.3f), new Color(0.95f, 0.85f, 0.2f) };
        foreach (Color c in colors) waves.Add<VectrosityWave>().Set("lineColor", c);

        GameObject rays = screen.Child("LightRays");
        rays.Group(0);
        for (int i = 1; i <= 9; i++) rays.Child("LightRay" + i, 20, 80).Image(new Color(1, 1, 1, 0));

        GameObject leds = screen.Child("LEDStripe");
        RawImage Led(string name) { var r = leds.Child(name, 40, 600).Add<RawImage>(); r.color = Color.white; return r; }
        leds.Add<LEDStripeAnimator>().Set("ledS", Led("LED_S"), "ledM", Led("LED_M"), "ledL", Led("LED_L"));

        GameObject knob = screen.Child("Knob", 400, 400);
        knob.Image();
        Image backgroundGlow = knob.Child("BackgroundGlow", 500, 500).Image(new Color(1, 1, 1, 0));
        Image buttonGlow = knob.Child("ButtonGlow", 400, 400).Image(new Color(1, 1, 1, 0));
        var button = knob.Add<WaveControlButtonAlternative>().Set("backgroundGlow", backgroundGlow, "buttonGlow", buttonGlow, "maxPositions", 9);

        screen.Label("TuneHint", "Intro_TuneRadio");
        GameObject fade = screen.Child("FadeOutScreen");
        fade.Stretch();
        fade.Image(Color.black);
        CanvasGroup fadeGroup = fade.Group(1);

        Slider slider = screen.Child("DebugAlphaSlider").Add<Slider>();

        var config = new WaveSetupConfiguration();
        var packs = new WaveSetupPack[9];
        for (int level = 0; level < 9; level++)
        {
            packs[level] = new WaveSetupPack(config.GetSetup(level));
            packs[level].isEndPosition = level == 8;
        }
        controller.Set("controlButton", button, "ledStripe", leds.GetComponent<LEDStripeAnimator>(), "lightrayContainer", rays.transform,
            "fadeOutScreen", fadeGroup, "debugAlphaSlider", slider, "animationCurve", AnimationCurve.Linear(0, 0, 1, 1),
            "animationSpeed", 0.5f, "waveSetups", packs);
    }
}
