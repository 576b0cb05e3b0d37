/*
 * Runs the map-based text channel. Each serialized landmark holds keys, and each key names a story
 * node whose default edge supplies the messages shown at that landmark. Key states are saved per
 * key as integers and restored in Init, which also indexes the landmarks and keys. StartLoop
 * activates a key, a downtime timer later turns story-end keys unread, and clicking a landmark
 * fades in the text view and parses every unread key into messages. quickskipAll is true whenever
 * the view is hidden, which makes parsing add messages instantly and cuts any running wait short.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game_MilitaryTextLoop : MonoBehaviour, I_Game_Loop
{
    /// <summary>
    /// Stored in the save as its integer value, so the order of the members decides what saved
    /// numbers mean.
    /// </summary>
    public enum KeyState
    {
        inactive,
        unread,
        read,
        waitingForDowntime
    }

    [SerializeField]
    private ES_LocationScrollerController controller;
    [SerializeField]
    private HideChannelText hideChannelText;

    private Story_Holder story;
    private Game_Commands commandResolver;
    [SerializeField]
    private LandmarkHolder[] landmarks;
    private ICommand militaryChannelStoryEndCommand;

    private Dictionary<string, LandmarkHolder> landmarksByLandmarkIdentifier = new Dictionary<string, LandmarkHolder>();
    private Dictionary<string, KeyHolder> keysByIdentifier = new Dictionary<string, KeyHolder>();

    /// <summary>
    /// Guards Init so that registration and event subscriptions happen once; StartLoop and
    /// Click_ShowText refuse to run before it.
    /// </summary>
    private bool init;
    /// <summary>
    /// True while the text view is hidden. It starts true so that messages restored during Init
    /// appear without delay.
    /// </summary>
    private bool quickskipAll = true;

    public event Action OnSessionReachedUserDecision;
    public event Action OnSessionReachedDowntime;

    public void Init(Story_Holder story, Game_Commands commandResolver)
    {
        if (init)
            return;
        init = true;
        this.story = story;
        this.commandResolver = commandResolver;
        militaryChannelStoryEndCommand = new Story_MilitaryChannel_End_Command(controller);

        ChannelSwitchManager.I.onSwitchingEnded += HideText;
        hideChannelText.onClickedBackground += HideText;
        quickskipAll = true;
        HandleLandmarks();
    }

    /// <summary>
    /// Does nothing while the main channel is active. Escape closes open landmark text first and
    /// switches channel only when no text is shown.
    /// </summary>
    private void Update()
    {
        if (ChannelSwiping.I.onMainChannel)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MilitaryChannelFadeManager.I.isActive)
            {
                HideText();
            }
            else
            {
                ChannelSwiping.I.Click_ChangeChannel();
            }
        }
    }

    /// <summary>
    /// A duplicate landmark identifier is logged and skipped, so only the first holder with that
    /// identifier is registered and snapshotted.
    /// </summary>
    private void HandleLandmarks()
    {
        foreach (LandmarkHolder landmark in landmarks)
        {
            if (landmarksByLandmarkIdentifier.ContainsKey(landmark.landmark.identifier))
            {
                Debug.LogError("Allready added a landmark for " + landmark.landmark.identifier);
                continue;
            }
            landmarksByLandmarkIdentifier.Add(landmark.landmark.identifier, landmark);
            landmark.landmark.onLandmarkClicked += Click_ShowText;
            landmark.SaveInitialState();

            HandleLandmarkKeys(landmark);
        }
    }

    /// <summary>
    /// Key names must be unique across all landmarks; a duplicate is logged and skipped. Each
    /// registered key gets its landmark here, before its state is applied.
    /// </summary>
    private void HandleLandmarkKeys(LandmarkHolder landmark)
    {
        foreach (KeyHolder key in landmark.keys)
        {
            if (keysByIdentifier.ContainsKey(key.key))
            {
                Debug.LogError("Allready added a key for " + key.key + ", double in: " + landmark.landmark.identifier);
                continue;
            }

            keysByIdentifier.Add(key.key, key);
            key.targetLandmark = landmark.landmark;

            HandleKeyState(landmark, key);
        }
    }

    /// <summary>
    /// A save value of -1 keeps the serialized state. Unread keys pulse, unread and read keys show
    /// their landmark, waiting keys restart their downtime, and read keys replay their messages,
    /// instantly because quickskipAll is still true.
    /// </summary>
    private void HandleKeyState(LandmarkHolder landmark, KeyHolder key)
    {
        int state = Savegame.I.GetSavestateByIdentifier(key.key);
        if (state != -1)
            key.state = (KeyState)state;

        if (key.state == KeyState.unread)
            key.targetLandmark.TogglePulse(true);

        if (key.state != KeyState.inactive && key.state != KeyState.waitingForDowntime)
            key.targetLandmark.FadeIn();

        if (key.state == KeyState.waitingForDowntime)
            StartWaitingForDowntime(key.key, DateTime.Now.AddSeconds(20));

        if (key.state == KeyState.read)
            StartCoroutine(ParseInNewMessagesCo(key.key, landmark.landmark.identifier, key.storyEnd));
    }

    private void OnDestroy()
    {
        foreach (LandmarkHolder landmark in landmarks)
        {
            landmark.landmark.onLandmarkClicked -= Click_ShowText;
        }
        ChannelSwitchManager.I.onSwitchingEnded -= HideText;
        hideChannelText.onClickedBackground -= HideText;
    }

    /// <summary>
    /// startNode must be a registered key. Only an inactive key changes state: a story-end key
    /// waits for a downtime first, and any other becomes unread and may open at once. In every case
    /// the landmark is shown and a new-message notice is raised.
    /// </summary>
    public void StartLoop(string startNode = "")
    {
        if (!init)
        {
            Debug.LogError("No Init yet");
            return;
        }

        if (!keysByIdentifier.ContainsKey(startNode))
        {
            Debug.LogError("No Key registered for " + startNode);
            return;
        }

        KeyHolder key = keysByIdentifier[startNode];
        if (key.state == KeyState.inactive)
        {
            if (key.storyEnd)
            {
                key.state = KeyState.waitingForDowntime;
                StartWaitingForDowntime(startNode, DateTime.Now.AddSeconds(20));
            }
            else
            {
                key.state = KeyState.unread;
                key.targetLandmark.TogglePulse(true);
                if (key.instantShowOnBecomingActive)
                {
                    ChannelSwiping.I.SwitchChannel(false);
                    Click_ShowText(key.targetLandmark.identifier);
                }
            }
            Savegame.I.SaveLandmark(key.key, (int)key.state);
        }

        keysByIdentifier[startNode].targetLandmark.FadeIn();
        NewMessageManager.I.NewMessage(story.identifier);
    }

    /// <summary>
    /// Registers a 30 s wait under channel_2 for the key, then polls until it ends.
    /// </summary>
    private void StartWaitingForDowntime(string startNode, DateTime time)
    {
        TimeManager.I.AddWaitingTime(30, "channel_2", startNode, GeneralTranslationHolder.I.GetText("PushNotif_Military"));

        StartCoroutine(WaitingForDowntimeCo(startNode));
    }

    private IEnumerator WaitingForDowntimeCo(string nodeIdentifier)
    {
        // Also holds while the game is loading, so the key does not turn unread in the middle of a
        // load.
        while (!TimeManager.I.FinishedDowntime("channel_2", nodeIdentifier) || Game_Manager.I.IsLoading)
        {
            yield return null;
        }

        OnDowntimeEnded(nodeIdentifier);
    }

    /// <summary>
    /// The identifier must still be registered, since the dictionary indexer throws for an unknown
    /// key.
    /// </summary>
    private void OnDowntimeEnded(string nodeIdentifier)
    {
        KeyHolder key = keysByIdentifier[nodeIdentifier];

        key.state = KeyState.unread;
        key.targetLandmark.TogglePulse(true);
        Savegame.I.SaveLandmark(key.key, (int)key.state);

        if (key.instantShowOnBecomingActive)
        {
            ChannelSwiping.I.SwitchChannel(false);
            Click_ShowText(key.targetLandmark.identifier);
        }
    }

    public void Click_ShowText(string landmarkIdentifier)
    {
        if (!init)
        {
            Debug.LogError("No Init yet");
            return;
        }

        // Ignored while text is already shown, so only one landmark's messages play at a time.
        if (MilitaryChannelFadeManager.I.isActive)
            return;

        controller.SwitchToLocation(landmarkIdentifier);
        quickskipAll = false;
        MilitaryChannelFadeManager.I.FadeIn();
        landmarksByLandmarkIdentifier[landmarkIdentifier].landmark.TogglePulse(false);
        StartCoroutine(ShowTextCo(landmarksByLandmarkIdentifier[landmarkIdentifier]));
    }

    /// <summary>
    /// Handler for the end of a channel switch; an endPosition of 0 leaves the text shown.
    /// </summary>
    private void HideText(float endPosition)
    {
        if (endPosition != 0)
            HideText();
    }

    private void HideText()
    {
        if (!MilitaryChannelFadeManager.I.isActive)
            return;
        StartCoroutine(HideTextCo());
    }

    /// <summary>
    /// quickskipAll is set only after the fade-out has finished.
    /// </summary>
    private IEnumerator HideTextCo()
    {
        MilitaryChannelFadeManager.I.FadeOut();
        while (MilitaryChannelFadeManager.I.isActive)
            yield return null;

        quickskipAll = true;
    }

    /// <summary>
    /// Keys are handled in array order. Each unread key is marked read and saved before its
    /// messages play, so a reload replays them through HandleKeyState.
    /// </summary>
    private IEnumerator ShowTextCo(LandmarkHolder holder)
    {
        for (int i = 0; i < holder.keys.Length; i++)
        {
            if (holder.keys[i].state == KeyState.unread)
            {
                holder.keys[i].state = KeyState.read;
                Savegame.I.SaveLandmark(holder.keys[i].key, (int)holder.keys[i].state);
                yield return StartCoroutine(ParseInNewMessagesCo(holder.keys[i].key, holder.landmark.identifier, holder.keys[i].storyEnd));
            }
        }
    }

    private IEnumerator ParseInNewMessagesCo(string key, string locationIdentifier, bool storyEnd)
    {
        Story_Node node = story.GetNodeByIdentifier(key);
        Story_Edge defaultEdge;

        do
        { 
            Game_NodeInterpreter.Interpret(node, commandResolver, null, 0, out defaultEdge);
            node = null;

            if (defaultEdge != null && defaultEdge.content != null)
            {
                foreach (Story_Line _line in defaultEdge.content.lines)
                {
                    if (_line.hasCommand)
                    {
                        Game_Commands.Reactions reaction = commandResolver.Resolve(_line.command, 0);
                        if (reaction == Game_Commands.Reactions.skipLine)
                            continue;
                    }
                    // Reading time is the word count plus one, times Data_Options.TextSpeed: three
                    // words give 4 × TextSpeed. It is 0 while the view is hidden.
                    float textDuration = quickskipAll ? 0 : (_line.text.GetText().Split(' ').Length + 1) * Data_Options.TextSpeed;
                    controller.AddNewMessage(_line.text, locationIdentifier, textDuration);
                    if (!quickskipAll)
                        yield return StartCoroutine(ShowWritingSymbol(_line.waitTime, textDuration));
                }
            }
        }
        while (defaultEdge != null && node != null);

        // The end indicator follows the parsed lines; story-end keys also queue restart prompts on
        // both channels.
        controller.AddEndIndicator(locationIdentifier);
        if (storyEnd)
        {
            StartCoroutine(Game_Manager.I.AddRestartGameToMainChannel());
            StartCoroutine(Game_Manager.I.AddRestartGameToMilitaryChannel(locationIdentifier));
        }
    }


    /// <summary>
    /// A missing wait falls back to the text time plus one second. With fast skip off, the
    /// indicator shows for the text time clamped to 1–4 s and the wait lasts at least 1 s; text
    /// time 6 gives 4 s of indicator and a 7 s wait.
    /// </summary>
    private IEnumerator ShowWritingSymbol(float waitTime, float textDuration)
    {
        if (waitTime <= 0)
        {
            waitTime = textDuration + 1;
        }
        if (!Game_Manager.I.ShouldFastSkipTexts())
        {
            StartCoroutine(ToggleIndicator(Mathf.Clamp(textDuration, 1, 4)));
            yield return StartCoroutine(WaitForTimer(Mathf.Max(waitTime, 1)));
        }
    }

    private IEnumerator ToggleIndicator(float time)
    {
        controller.ToggleWritingIndicator(true);

        yield return new WaitForSeconds(time);

        controller.ToggleWritingIndicator(false);
    }

    /// <summary>
    /// Counts frame time instead of using a fixed delay, so hiding the view, which sets
    /// quickskipAll, ends the wait on the next frame.
    /// </summary>
    private IEnumerator WaitForTimer(float waitTime)
    {
        float elapsed = 0;
        while (elapsed < waitTime && !quickskipAll)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }
    }

    public void LoadOnAddingItem()
    {
        controller.Load = true;
    }

    public void DisableLoadOnAddingItem()
    {
        controller.Load = false;
    }

    public void Break()
    {
    }

    public void OnSessionEnded()
    {
    }

    /// <summary>
    /// Rebuilds the registration from the snapshots taken in HandleLandmarks. Coroutines stop, each
    /// landmark and its keys return to their initial values, and key states are applied again from
    /// the save. Click handlers from Init stay subscribed, so they are not added again.
    /// </summary>
    public void ClearAllStorydata()
    {
        landmarksByLandmarkIdentifier.Clear();
        keysByIdentifier.Clear();

        StopAllCoroutines();
        foreach (LandmarkHolder landmark in landmarks)
        {
            landmark.Reset();
            if (landmarksByLandmarkIdentifier.ContainsKey(landmark.landmark.identifier))
                continue;
            landmarksByLandmarkIdentifier.Add(landmark.landmark.identifier, landmark);
            HandleLandmarkKeys(landmark);
        }
        controller.Reset();
    }

    /// <summary>
    /// The command is cast to its concrete type so the end channel can be set before it executes.
    /// </summary>
    public void ExecuteStoryEnd(string channelIdentifier)
    {
        (militaryChannelStoryEndCommand as Story_MilitaryChannel_End_Command).DefineEndChannel(channelIdentifier);
        militaryChannelStoryEndCommand.Execute();
    }


    #region Classes
    /// <summary>
    /// Inspector data for one key, whose name serves both as the story node identifier and as the
    /// save identifier. SaveInitialState snapshots the fields so Reset can restore them, including
    /// the landmark assigned at registration.
    /// </summary>
    [Serializable]
    private class KeyHolder : IResetable
    {
        public string key;
        public KeyState state;
        public bool instantShowOnBecomingActive;
        public bool storyEnd;
        [HideInInspector]
        public Landmark targetLandmark;

        private string initialKey;
        private KeyState initialKeystate;
        private Landmark initialTargetLandmark;

        public void SaveInitialState()
        {
            initialKey = key;
            initialKeystate = state;
            initialTargetLandmark = targetLandmark;
        }

        public void Reset()
        {
            key = initialKey;
            state = initialKeystate;
            targetLandmark = initialTargetLandmark;
        }
    }

    /// <summary>
    /// Taking the snapshot and resetting both cascade to every key the holder contains.
    /// </summary>
    [Serializable]
    private class LandmarkHolder : IResetable
    {
        [SerializeField]
        private string name;
        public Landmark landmark;
        public KeyHolder[] keys;

        private string initialName;
        private Landmark initialLandmark;

        public void SaveInitialState()
        {
            initialName = name;
            initialLandmark = landmark;
            foreach (KeyHolder key in keys)
            {
                key.SaveInitialState();
            }
        }

        public void Reset()
        {
            name = initialName;
            landmark = initialLandmark;
            foreach (KeyHolder key in keys)
            {
                key.Reset();
            }
        }
    }
    #endregion
}
