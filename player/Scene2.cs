// Scene 2: the game itself: both channel views with their cell prefabs, the connection intro, heart
// monitor, sky and parallax, paywall, options and the in-game buttons.
using System;
using System.Collections.Generic;
using BriraTro;
using Ralrenix;
using UnityEngine;
using UnityEngine.UI;

static class Scene2
{
    static float W { get { return UnityEngine.Screen.width; } }

    // channel_2's landmarks (Story_Buildings names), the channel_2 nodes that are their keys, and
    // where they sit on the map.
    static readonly (string landmark, string[] keys, string endKey, float x, float y)[] Landmarks =
    {
        ("beacon", new[] { "mc_1" }, null, -300, 500),
        ("downtown", new[] { "mc_2" }, null, 250, 350),
        ("military_base", new[] { "mc_5" }, null, -250, 50),
        ("suburbs", new[] { "mc_9_4" }, null, 300, -200),
        ("safezone", new[] { "mc_10" }, "mc_10", 0, -450),
    };

    class Prefabs
    {
        public ES_Message message, busy;
        public ES_MessageEncrypted messageEncrypted;
        public ES_Spacing spacing;
        public ES_Decision_Button decision;
        public ES_Decision_Button_Timer decisionTimed;
        public ES_Writing writing;
        public ES_EncryptionArea encryptionArea;
        public GameObject toggle, button, specialOptions;
    }

    public static void Build()
    {
        B.Root("Styles").Add<Styles>().Set(
            "military1Style", Style(new Color(0.6f, 1f, 0.6f)), "military2Style", Style(new Color(0.8f, 1f, 0.8f)),
            "militarySystemStyle", Style(new Color(0.7f, 0.9f, 0.7f), true), "grueneStyle", Style(new Color(0.5f, 0.9f, 0.5f)),
            "scavyStyle", Style(new Color(1f, 0.8f, 0.5f)), "hannaStyle", Style(Color.white),
            "systemStyle", Style(new Color(0.7f, 0.7f, 0.7f), true), "dictatingMachineStyle", Style(new Color(0.4f, 1f, 0.4f), true),
            "militaryChannelEntry", Style(new Color(0.6f, 1f, 0.6f), true), "fontSize", 36, "lineSpacing", 1f);

        Prefabs p = MakePrefabs();
        Sky();
        Parallax();

        GameObject channels = B.Root("Channels");
        var swiping = channels.Add<ChannelSwiping>();
        var fullScreen = channels.Add<FullScreenChannelSwiping>();
        GameObject mainView = View(channels, "MainChannel", true, out LerpMover mainMover);
        GameObject militaryView = View(channels, "MilitaryChannel", false, out LerpMover militaryMover);
        swiping.Set("channelMovers", new[] { mainMover, militaryMover });
        fullScreen.Set("mainGroup", mainView, "militaryGroup", militaryView);

        var mainController = MainChannel(mainView, p, out Transform mainParent);
        MilitaryChannel(militaryView, p, out Game_MilitaryTextLoop militaryLoop, out ES_LocationScrollerController militaryController);
        B.Root("GUI_LoopFactory").Add<GUI_LoopFactory>().Set("mainChannelController", mainController, "mainChannelParent", mainParent,
            "militaryLoop", militaryLoop, "militaryChannelController", militaryController);

        HeartMonitor();
        ConnectionIntro();
        var options = Options(p);
        IngameButtons(options, swiping);
        Paywall();
        GameObject debug = B.Root("Debug");
        GameObject jump = debug.Child("DebugJumpToIndex", 100, 100).At(-250, 860);
        jump.Image();
        jump.OnClick(jump.Add<DebugJumpToIndex>().Jump);
        Scenes.EventSystem();
        B.Activate();
    }

    static ES_Message.Style Style(Color color, bool upper = false)
    {
        return new ES_Message.Style { color = color, upperCase = upper, fontStyle = FontStyle.Normal };
    }

    // A channel view that a LerpMover slides: at its start position on its own channel, mirrored on
    // the other one; the inner view sits on screen exactly when its channel is shown.
    static GameObject View(GameObject channels, string name, bool main, out LerpMover mover)
    {
        GameObject moving = channels.Child(name).At(W / 2, 0);
        mover = moving.Add<LerpMover>();
        return moving.Child(main ? "MainView" : "MilitaryView").At(main ? -W / 2 : W / 2, 0);
    }

    // A cell's text: stretched over the cell with insets, so the cell is the text's height plus 20.
    static Text CellText(GameObject cell)
    {
        GameObject go = cell.Child("Text");
        go.Stretch();
        var rt = (RectTransform)go.transform;
        rt.offsetMin = new Vector2(20, 10);
        rt.offsetMax = new Vector2(-20, -10);
        return go.Text("", 36);
    }

    static T Message<T>(GameObject holder, string name) where T : ES_Message
    {
        GameObject go = holder.Child(name, 1000, 100);
        go.Add<LayoutElement>();
        Text text = CellText(go);
        text.gameObject.Add<TypefaceAnimator>().playOnAwake = false;
        var message = go.Add<T>();
        message.textObj = text;
        go.Add<MessageAnimation>().Set("fromColor", new Color(1, 1, 1, 0));
        return message;
    }

    // A decision button: child 0 sets the width its text wraps at; the animators sit on children so
    // that the cell's own animation slot stays empty.
    static T DecisionButton<T>(GameObject parent, string name, UnityEngine.Events.UnityAction click = null) where T : ES_Decision_Button
    {
        GameObject go = parent.Child(name, 1000, 120);
        go.Add<LayoutElement>();
        go.Child("Frame", 900, 120);
        Text text = CellText(go);
        GameObject active = go.Child("Active", 900, 120);
        Image line = active.Child("Line", 900, 4).Image(new Color(1, 1, 1, 0.5f));
        Image glow = active.Child("Glow", 900, 120).Image(new Color(1, 1, 1, 0));
        glow.sprite = B.Sprite("chosen");
        var activeAnim = active.Add<ButtonActiveAnimator>().Set("lines", new[] { line }, "glowLines", new[] { glow },
            "targetColorLines", Color.white, "targetColorGlowLines", new Color(1, 1, 1, 0.6f));
        GameObject inactive = go.Child("Inactive", 900, 120);
        inactive.Image(new Color(0, 0, 0, 0.3f));
        Image inactiveLine = inactive.Child("Line", 900, 4).Image(new Color(1, 1, 1, 0.5f));
        var inactiveAnim = inactive.AddComponent(B.GameType("ButtonInactiveAnimator")).Set("lines", new[] { inactiveLine },
            "linesColor", new Color(1, 1, 1, 0.2f), "bgTargetColor", new Color(0, 0, 0, 0.2f), "text", text, "targetColorText", new Color(0.6f, 0.6f, 0.6f, 1));
        go.Image(new Color(0, 0, 0, 0.3f));
        var button = go.Add<T>();
        button.textObj = text;
        button.Set("activeAnim", activeAnim, "inactiveAnim", inactiveAnim);
        go.OnClick(click ?? button.Click);
        return button;
    }

    static Prefabs MakePrefabs()
    {
        GameObject holder = B.Holder("Prefabs");
        var p = new Prefabs();
        p.message = Message<ES_Message>(holder, "Message");
        p.messageEncrypted = Message<ES_MessageEncrypted>(holder, "MessageEncrypted");

        GameObject busy = holder.Child("Busy", 1000, 100);
        var busyCell = busy.Add<ES_Busy>();
        busyCell.textObj = CellText(busy);
        p.busy = busyCell;

        p.spacing = holder.Child("Spacing", 1000, 12).Add<ES_Spacing>();
        p.decision = DecisionButton<ES_Decision_Button>(holder, "DecisionButton");
        p.decisionTimed = DecisionButton<ES_Decision_Button_Timer>(holder, "DecisionButtonTimed");
        p.decisionTimed.Set("fillBar", p.decisionTimed.gameObject.Child("FillBar", 900, 8).Image());

        GameObject writing = holder.Child("Writing", 1000, 80);
        p.writing = writing.Add<ES_Writing>();
        GameObject visualizer = writing.Child("VoiceVisualizer", 300, 80);
        CanvasGroup group = visualizer.Group(0);
        GameObject speaking = visualizer.Child("Speaking");
        speaking.Text(". . .");
        var bars = new List<Transform>();
        for (int i = 1; i <= 5; i++) bars.Add(visualizer.Child("Bar" + i, 10, 60).transform);
        visualizer.Add<VoiceVisualizerEffect>().Set("group", group, "speaking", speaking, "bars", bars.ToArray());

        GameObject area = holder.Child("EncryptionArea", 1000, 200);
        area.Image();
        area.Add<VerticalLayoutGroup>();
        p.encryptionArea = area.Add<ES_EncryptionArea>().Set("padding", new RectOffset(20, 20, 20, 20));
        area.OnClick(p.encryptionArea.Click_StartMinigame);

        p.toggle = holder.Child("Toggle", 900, 100);
        Text toggleText = p.toggle.Child("Label", 600, 100).Text();
        GameObject knob = p.toggle.Child("Switch", 200, 80);
        Image off = knob.Child("Off", 200, 80).Image();
        off.sprite = B.Sprite("off");
        Image on = knob.Child("On", 200, 80).Image();
        on.sprite = B.Sprite("on");
        p.toggle.Add<GUI_ToggleButton>().Set("off", off, "on", on, "text", toggleText);

        p.button = holder.Child("Button", 900, 100);
        p.button.Image();
        p.button.Add<Button>();
        p.button.Add<VerticalLayoutGroup>();
        LayoutElement offset = p.button.Child("Offset").Add<LayoutElement>();
        p.button.Add<ButtonText>().Set("offSetLayout", offset, "text", p.button.Child("Text", 800, 80).Text());

        p.specialOptions = holder.Child("SpecialOptions", 1000, 1600);
        p.specialOptions.Add<ScrollRect>();
        GameObject content = p.specialOptions.Child("List");
        var special = p.specialOptions.Add<Data_SpecialOptions>();
        special.contentHolder = content.transform;
        GameObject back = p.specialOptions.Child("BackButton", 400, 100);
        back.Image();
        back.Label("Text", "Settings_Back", 400, 100);
        back.OnClick(special.Click_Back);

        GameObject background = holder.Child("Background_Android");
        background.Stretch();
        background.Image(new Color(0.05f, 0.05f, 0.08f, 1));
        background.Group(1);
        Resources.Register("MainChannel/Background_Android", background);
        return p;
    }

    static ES_ScrollerController MainChannel(GameObject view, Prefabs p, out Transform parent)
    {
        parent = view.Child("ChannelParent").transform;
        GameObject content = view.Child("Content");
        GameObject textArea = content.Child("TextArea");
        GameObject scroller = textArea.Child("UpperArea").Child("Scroller", 1000, 1500);
        scroller.Add<ScrollRect>();
        scroller.Add<ES_EnhancedScroller>();
        textArea.Child("LowerArea", 1000, 120);

        GameObject controller = view.Child("Controller");
        controller.Add<ChannelPrefabs>().Set("messagePrefab", p.message, "spacingPrefab", p.spacing, "messageEncryptedPrefab", p.messageEncrypted,
            "decisionButtonPrefab", p.decision, "decisionButtonTimedPrefab", p.decisionTimed, "writingPrefab", p.writing,
            "busyPrefab", p.busy, "encryptionAreaPrefab", p.encryptionArea);
        return controller.Add<ES_ScrollerController>();
    }

    static void MilitaryChannel(GameObject view, Prefabs p, out Game_MilitaryTextLoop loop, out ES_LocationScrollerController controller)
    {
        GameObject map = view.Child("Map");
        Type holderType = B.Nested(typeof(Game_MilitaryTextLoop), "LandmarkHolder");
        Type keyType = B.Nested(typeof(Game_MilitaryTextLoop), "KeyHolder");
        var holders = new List<object>();
        var buildings = new List<Story_Buildings.BuildingIdentifier>();
        foreach (var (name, keys, endKey, x, y) in Landmarks)
        {
            GameObject go = map.Child(name, 120, 120).At(x, y);
            go.Image();
            CanvasGroup group = go.Group(0);
            Image pulse = go.Child("Pulse", 160, 160).Image(new Color(1, 1, 1, 0.5f));
            pulse.sprite = B.Sprite("pulse");
            var landmark = go.Add<Landmark>();
            landmark.identifier = name;
            landmark.Set("sprite", B.Sprite("picture_" + name), "group", group, "pulse", pulse);
            var keyHolders = new List<object>();
            foreach (string key in keys)
                keyHolders.Add(B.New(keyType, "key", key, "state", "inactive", "storyEnd", key == endKey));
            holders.Add(B.New(holderType, "name", name, "landmark", landmark, "keys", keyHolders.ToArray()));
            buildings.Add(new Story_Buildings.BuildingIdentifier { buildingName = name, landmark = landmark, shift = Story_Buildings.CenterShift.NoShift });
        }
        var storyBuildings = map.Add<Story_Buildings>();
        storyBuildings.buildingIdentifiers = buildings.ToArray();

        GameObject noMessages = view.Child("NoMessageText").At(0, 750);
        noMessages.Label("Text", "MilitaryChannel_NoMessages");
        noMessages.Add<RemoveNoMessageText>();

        GameObject info = view.Child("HannaInfo", 900, 200).At(0, -650);
        info.Group(0);
        var infoText = info.Add<GUI_SystemMessageAnimator>().Set("leftMessage", info.Child("Left", 450, 200).Text(),
            "rightMessage", info.Child("Right", 450, 200).Text(), "dots", info.Child("Dots", 100, 50).Text());

        // The groups over buttons on the map ignore the channel view's group, which swiping makes
        // non-interactable.
        GameObject treason = view.Child("TreasonButtons", 900, 150).At(0, -450);
        treason.Group(0).ignoreParentGroups = true;
        var treasonButtons = treason.Add<GUI_TreasonButtons>();
        GameObject yes = treason.Child("TreasonYes", 400, 120).At(-220, 0);
        yes.Image();
        yes.Label("Text", "MilitaryButton_Treason", 400, 120);
        yes.OnClick(treasonButtons.Click_YES);
        GameObject no = treason.Child("TreasonNo", 400, 120).At(220, 0);
        no.Image();
        no.Label("Text", "MilitaryButton_NoTreason", 400, 120);
        no.OnClick(treasonButtons.Click_NO);

        GameObject hanna = view.Child("Hanna", 200, 200).At(-400, -820);
        Image bulb = hanna.Child("Bulb", 50, 50).Image();
        Image hannaImage = hanna.Child("HannaImage", 200, 200).Image();
        GameObject hannaButton = hanna.Child("HannaButton", 200, 200);
        hannaButton.Image(new Color(1, 1, 1, 0.02f));
        hanna.Add<Hanna>();
        var animator = hanna.Add<HannaAnimator>().Set("bulb", bulb, "hanna", hannaImage, "treasonButton", treasonButtons, "infoText", infoText);
        hannaButton.OnClick(animator.Click_Handler);

        // The text overlay: covers the map while a landmark's messages are read.
        GameObject overlay = view.Child("TextOverlay");
        overlay.Stretch();
        Image channelOverlay = overlay.Image(new Color(0.02f, 0.05f, 0.02f, 1));
        overlay.Group(0).ignoreParentGroups = true;
        overlay.Add<MilitaryChannelFader>().Set("channelOverlay", channelOverlay);
        GameObject background = overlay.Child("Background");
        background.Stretch();
        background.Image(new Color(0, 0, 0, 0.02f));
        var hide = background.Add<HideChannelText>();
        background.OnClick(hide.Click);
        GameObject header = overlay.Child("RadioHeader", 1000, 200).At(0, 800);
        header.Add<RadioHeader>().Set("headerIcon", header.Child("HeaderIcon", 200, 200).Image(), "buildings", storyBuildings);
        GameObject scroller = overlay.Child("LocationScroller", 1000, 1300).At(0, -50);
        scroller.Add<ScrollRect>();
        var locationScroller = scroller.AddComponent(B.GameType("ES_LocationScroller"));

        controller = view.Child("LocationController").Add<ES_LocationScrollerController>().Set("scroller", locationScroller,
            "messagePrefab", p.message, "busyPrefab", p.busy, "spacingPrefab", p.spacing, "decisionButtonPrefab", p.decision);
        loop = view.Child("Game_MilitaryTextLoop").Add<Game_MilitaryTextLoop>().Set("controller", controller, "hideChannelText", hide,
            "landmarks", holders.ToArray());
    }

    static void HeartMonitor()
    {
        GameObject root = B.Root("HeartMonitorPanel");
        Image circle = root.Child("HeartMonitor", 100, 100).At(0, 860).Image();
        Canvas canvas = root.Child("CircleCanvas").Add<Canvas>();
        GameObject bpm = root.Child("BpmText", 300, 60).At(0, 780);
        CanvasGroup bpmGroup = bpm.Group(0);
        Text bpmText = bpm.Text(" ");
        Type rateType = B.Nested(typeof(HeartMonitor_Pulse), "HeartRate");
        var rates = new List<object>();
        float[] bpms = { 45, 64, 88, 110, 142, 176, 196 };
        for (int i = 0; i < bpms.Length; i++)
            rates.Add(B.New(rateType, "heartRate", (HeartMonitorManager.HeartRate)i, "beatsPerMinute", bpms[i]));
        var pulse = root.Add<HeartMonitor_Pulse>().Set("circleImage", circle, "circleCanvas", canvas, "heartRates", rates.ToArray(),
            "cgText", bpmGroup, "bpmText", bpmText);
        circle.gameObject.OnClick(pulse.Click_FadeInHeartbeat);

        var colors = new List<global::HeartMonitor.HeartRateColor>();
        foreach (HeartMonitorManager.HeartRate rate in Enum.GetValues(typeof(HeartMonitorManager.HeartRate)))
        {
            float speed = rate == HeartMonitorManager.HeartRate.Flatline ? 0 : 0.5f + (int)rate * 0.4f;
            colors.Add(new global::HeartMonitor.HeartRateColor { heartRate = rate, startColor = new Color(0.2f, 0.6f, 0.2f), endColor = new Color(0.6f, 1f, 0.6f), blinkSpeed = speed, transitionToDuration = 1f });
        }
        root.Add<HeartMonitor>().Set("dot", root.Child("Dot", 20, 20).At(70, 860).Image(), "heartRateColor", colors.ToArray(), "startMood", HeartMonitorManager.HeartRate.Normal);
    }

    static void ConnectionIntro()
    {
        GameObject root = B.Root("ConnectionIntro");
        GameObject system = root.Child("SystemMessages", 1000, 300);
        CanvasGroup group = system.Group(1);
        Text left = system.Child("Left", 400, 60).Text();
        Text right = system.Child("Right", 500, 60).Text();
        Text dots = system.Child("Dots", 100, 60).Text();
        Text cursor = root.Child("Cursor", 40, 60).Text();
        Text hello = root.Child("Hello", 1000, 200).Text();
        var screen = root.Add<ModuleLoadingScreen>();
        var button = DecisionButton<ES_Decision_Button>(root, "AcceptButton", screen.Click);
        button.gameObject.Group(0);
        screen.Set("textField_Left", left, "textField_Right", right, "textField_Dots", dots,
            "textField_Hello", hello, "textField_Cursor", cursor, "cgSystemMessages", group, "button", button);
    }

    static Data_Options Options(Prefabs p)
    {
        GameObject root = B.Root("Options");
        root.Group(1);
        root.Add<AddBackground>();
        root.Label("Title", "Settings_Title").gameObject.At(0, 800);
        GameObject content = root.Child("OptionsContent");
        GameObject basic = content.Child("BasicOptions", 1000, 1600);
        basic.Add<ScrollRect>();
        GameObject list = basic.Child("List");
        GameObject Fixed(string name, string key)
        {
            GameObject go = basic.Child(name, 900, 100);
            go.Image();
            go.Label("Text", key, 900, 100);
            return go;
        }
        var options = root.Add<Data_Options>().Set("basicOptions", basic, "contentParent", content.transform, "specialOptionsPrefab", p.specialOptions);
        Fixed("RestartButton", "Settings_Restart").OnClick(options.Click_Debug_HardResetGame);
        Fixed("ShareButton", "Settings_Share").OnClick(options.Click_Debug_FacebookShareButton);
        Fixed("LikeButton", "Settings_Like").OnClick(options.Click_Debug_FacebookLikeButton);
        Fixed("QuitButton", "Settings_Quit").OnClick(options.Click_Quit);

        B.Root("Debug_Options").Add<Debug_Options>().Set("togglePrefab", p.toggle, "buttonPrefab", p.button, "debugObjParent", list.transform);
        return options;
    }

    static void IngameButtons(Data_Options options, ChannelSwiping swiping)
    {
        GameObject root = B.Root("IngameButtons");
        GameObject Element(string name)
        {
            GameObject go = root.Child(name, 120, 120);
            go.Group(0);
            go.Image();
            go.Add<UI_IngameButtonElement>();
            return go;
        }
        Element("OptionsButton").At(-440, 860).OnClick(options.Click_ToggleMenu);
        GameObject channel = Element("ChannelButton").At(440, 860);
        channel.OnClick(swiping.Click_ChangeChannel);
        // The new-message indicator on the channel button: active, it pulses forever
        // (ChannelSwitcherButtonAnimation); no script in src/ hides or shows it.
        GameObject indicator = channel.Child("NewMessageIndicator", 30, 30);
        indicator.Image().sprite = B.Sprite("new_message");
        GameObject pulse = indicator.Child("Pulse", 30, 30);
        pulse.Image();
        pulse.Add<ChannelSwitcherButtonAnimation>();
    }

    static void Paywall()
    {
        GameObject root = B.Root("Paywall");
        GameObject panel = root.Child("Panel");
        panel.Stretch();
        panel.Image(new Color(0, 0, 0, 0.9f));
        CanvasGroup group = panel.Group(0);
        panel.Label("Title", "Paywall_Title").gameObject.At(0, 500);
        panel.Label("Text", "Paywall_Text", 900, 300).gameObject.At(0, 300);
        ES_Decision_Button PaywallButton(string name, string key, PaywallClickAction.IAPButtonActions action)
        {
            var b = DecisionButton<ES_Decision_Button>(panel, name);
            b.textObj.gameObject.Add<TranslationLoader>().Set("textIdentifier", key);
            b.gameObject.Add<PaywallClickAction>().Set("buttonActionToUse", action);
            return b;
        }
        PaywallButton("BuyButton", "Paywall_Buy", PaywallClickAction.IAPButtonActions.Buy).gameObject.At(0, 0);
        PaywallButton("RestoreButton", "Paywall_Restore", PaywallClickAction.IAPButtonActions.Restore).gameObject.At(0, -160);
        GameObject price = panel.Child("Price", 400, 80).At(0, -300);
        price.Add<testpurchasebutton>().Set("priceLabel", price.Text());
        root.Add<PaywallManager>().Set("panel", group);
    }

    static void Sky()
    {
        GameObject sky = B.Root("Sky");
        sky.Stretch();
        Image top = sky.Child("Top").Image(), left = sky.Child("Left").Image(), bottom = sky.Child("Bottom").Image();
        Color[][] moods =
        {
            new[] { new Color(0.1f, 0.1f, 0.2f), new Color(0.05f, 0.05f, 0.1f), new Color(0.1f, 0.1f, 0.15f) },
            new[] { new Color(0.1f, 0.2f, 0.3f), new Color(0.05f, 0.1f, 0.2f), new Color(0.1f, 0.15f, 0.25f) },
            new[] { new Color(0.3f, 0.3f, 0.1f), new Color(0.2f, 0.15f, 0.05f), new Color(0.3f, 0.2f, 0.1f) },
            new[] { new Color(0.4f, 0.1f, 0.05f), new Color(0.2f, 0.05f, 0.05f), new Color(0.3f, 0.1f, 0.05f) },
            new[] { new Color(0.1f, 0.1f, 0.3f), new Color(0.05f, 0.05f, 0.2f), new Color(0.1f, 0.1f, 0.25f) },
            new[] { new Color(0.2f, 0.05f, 0.2f), new Color(0.1f, 0.02f, 0.1f), new Color(0.15f, 0.05f, 0.15f) },
        };
        var gradients = new List<SkyboxGradient.GradientByMood>();
        foreach (MoodHandler.Mood mood in Enum.GetValues(typeof(MoodHandler.Mood)))
        {
            Color[] c = moods[(int)mood];
            gradients.Add(new SkyboxGradient.GradientByMood
            {
                mood = mood,
                gradient = new SkyboxGradient.Gradient { topColor = c[0], bottomColor = c[1], leftColor = c[2], colorAnimatorSpeedMultiplier = 1, delays = SkyboxGradient.SharedDelay.NoDelay },
            });
        }
        sky.Add<SkyboxGradient>().Set("moodImgTop", top, "moodImgLeft", left, "moodImgBot", bottom,
            "delaysForMoodsFromBeginning", new SkyboxGradient.SharedDelay[0], "gradientByMood", gradients.ToArray());
    }

    static void Parallax()
    {
        GameObject root = B.Root("Parallax");
        root.Add<ParallaxManager>().Set("SkyStrength", 0.1f, "MountainStrength", 0.3f, "FieldStrength", 0.6f, "HUDStrength", 0.05f);
        foreach (var (name, layer) in new[] { ("Mountains", ParallaxManager.layers.Mountain), ("Fields", ParallaxManager.layers.Field) })
        {
            GameObject go = root.Child(name, W, 600);
            go.Image();
            go.Add<Ralrenix.Parallax>().Set("layer", layer);
        }
        GameObject clouds = root.Child("Clouds", W, 300);
        clouds.Image(new Color(1, 1, 1, 0.3f));
        clouds.Add<ParallaxScrolling>().Set("speed", 20f, "instantWrap", true);
    }
}
