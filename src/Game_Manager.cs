/*
 * Drives the game's startup and session lifecycle. Start subscribes to save events, loads the save
 * and runs Start_Game_Manager. An empty save goes through scene 1 and the welcome animation before
 * StartSetup; otherwise StartSetup runs at once. StartSetupCo loads the story, loads scene 2,
 * obtains a loop manager for every channel and starts a round. currentState tracks whether saved
 * nodes are still being replayed, which ShouldFastSkipTexts uses to skip text animation. Pausing
 * or quitting ends the session and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using BriraTro;

public class Game_Manager : WonderSingleton<Game_Manager>
{
	public enum GameState { loading, loop, ended }
	/// <summary>
	/// Always false.
	/// </summary>
	public bool QUICKSTART { get { return false; } }
    const string MILITARYTREASON = "MilitaryTreason";
    public bool IsLoading { get { return currentState == GameState.loading; }}

    public event System.Action LoadingFinished;
    /// <summary>
    /// Defaults to loading, the first enum member, so IsLoading is true until a state is set.
    /// </summary>
    GameState currentState;
	List<Story_Holder> allChannels;
   
    #region SingletonInheritance  
    protected override void AwakeSingleton()
    {
        if (selfDestructed)
            return;
    }
    #endregion

    private void Start()
    {
        // A save arriving from the watch puts the game back into the loading state and shows the
        // loading screen.
        WatchCommunicationManager.I.ReceivingSave += SetLoadingState;
        WatchCommunicationManager.I.ReceivingSave += () => GUI_LoadingScreen.I.ShowFor(-1);
        Savegame.OnSameSaveCameIn += SetLoopState;
        Savegame.Load();
        StartCoroutine(Start_Game_Manager());
    }

    /// <summary>
    /// Savegame.OnSameSaveCameIn is a static event, so removing the handler keeps it from calling
    /// into a destroyed manager.
    /// </summary>
    private void OnDestroy()
    {
        Savegame.OnSameSaveCameIn -= SetLoopState;
    }

    /// <summary>
    /// Reaching a user decision or a downtime in channel_1 returns the state to loop.
    /// </summary>
    private void NewSaves()
    {
        I_Game_Loop loop = GUI_LoopFactory.I.GetLoopManagerForChannel(Story_Holder.GetHolder("channel_1"));
        loop.OnSessionReachedUserDecision += SetLoopState;
        loop.OnSessionReachedDowntime += SetLoopState;
    }

    private void SetLoadingState()
    {
        Debug.Log("SETTING CURRENT STATE TO LOADING STATE");
        currentState = GameState.loading;
    }
    
    private void SetLoopState()
    {
        currentState = GameState.loop;
        Debug.Log("SETTING CURRENT STATE TO LOOP");
    }

    IEnumerator Start_Game_Manager()
    {
        Savegame.I.BuildLoadingList();
        PushNotificationManager.ClearAllNotifications();
        WatchCommunicationManager.I.SendNewOptionSetup();

        if(EmptySave())
        {
            // One frame is yielded before the loading screen and the scene load. After LoadScene,
            // another frame is yielded because Unity finishes loading the scene in the next frame,
            // and only then is WelcomeScreenManager used.
            yield return null;
            GUI_LoadingScreen.I.ShowFor(-1);
            SceneManager.LoadScene(1);
            yield return null;
            // The callback is assigned before the animation starts, so finishing the welcome
            // screen leads into StartSetup.
            WelcomeScreenManager.I.OnWelcomeScreenFinished = StartSetup;
            yield return StartCoroutine(WelcomeScreenManager.I.StartAnimation());
        }
        else
        {
            GUI_LoadingScreen.I.ShowFor(7);
            StartSetup();
        }
    }

    private bool EmptySave()
    {
        if (Savegame.I.isEmpty)
            return true;
        return false;
    }


    private void StartSetup()
    {
        StartCoroutine(StartSetupCo());
    }

    private IEnumerator StartSetupCo()
    {
        if(Savegame.I.isEmpty)
        {
            // On a fresh game, the welcome animation is ended before the story loads.
            yield return StartCoroutine(WelcomeScreenManager.I.EndAnimation());
        }

        yield return StartCoroutine(LoadStory());
        SceneManager.LoadScene(2);
        // Waits a frame so scene 2 is in place before any loop managers are requested.
        yield return null;

        foreach (Story_Holder channel in allChannels)
            GUI_LoopFactory.I.GetLoopManagerForChannel(channel);

        NewSaves();

        // A fresh game shows the module loading animation and starts the round when it completes.
        // A loaded game removes the intro object, fades the channel in and starts at once.
        if (Savegame.I.isEmpty)
            ModuleLoadingScreen.I.StartAnimation(StartNewRound);
        else
        {
            Destroy(GameObject.Find("ConnectionIntro"));
            IncomingMessageEffectManager.I.AnimateFadeIn("channel_1");
            HeartMonitorManager.I.FadeIn();
            UI_IngameButtonElementsManager.I.ToggleUIButtons(true);
            StartNewRound();
        }
    }

    IEnumerator LoadStory()
    {
        Story_Loader.LoadFiles();
        yield return null;
        // This loop does not yield, so all parsing finishes within that frame.
        while (!Story_Loader.IsDone)
            Story_Loader.Parse(100);

        allChannels = Story_Loader.Result;
    }

    /// <summary>
    /// Loading-on-add is turned off for every channel and the state is set to loading. It is turned
    /// back on in OnReachedUnsavedNode. StartSavedGame runs as a coroutine, so channel_1's loop
    /// starts before saved nodes finish replaying.
    /// </summary>
    private void StartNewRound(string startNode = "")
    {
        Story_Holder channel1 = null;
        foreach (Story_Holder channel in allChannels)
        {
            GUI_LoopFactory.I.GetLoopManagerForChannel(channel).DisableLoadOnAddingItem();
            if (channel.identifier == "channel_1")
                channel1 = channel;
        }

        currentState = GameState.loading;

        // Start first/unsaved game
        if (Savegame.I.isEmpty)
            StartEmptyGame();
        // Start game with loaded saves
        else StartCoroutine(StartSavedGame());

        GUI_LoopFactory.I.GetLoopManagerForChannel(channel1).StartLoop();
    }

    /// <summary>
    /// Handles the game start if no save is loaded
    /// </summary>
    private void StartEmptyGame()
    {
        Savegame.I.SetStampToNow();
        OnReachedUnsavedNode();
    }

    /// <summary>
    /// Sets up all loops with save data
    /// </summary>
    private IEnumerator StartSavedGame()
    {
        // Polls each frame until the loading list holds no saved nodes.
        yield return new WaitWhile(Savegame.I.HasNodesInLoadingList);

        OnReachedUnsavedNode();
    }

    public void StartLoop(string channelIdentifier, string nodeIdentifier)
    {
        GUI_LoopFactory.I.GetLoopManagerForChannel(Story_Holder.GetHolder(channelIdentifier)).StartLoop(nodeIdentifier);
    }

    #region quit
    void OnApplicationPause(bool pause)
    {
        // On pause the session is ended and saved, and the loading screen shows for 2 seconds
        // unless the paywall is visible. On resume, pending notifications are cleared.
        if (pause)
        {
            EndSession();
            if (PaywallManager.I == null || !PaywallManager.I.Visible)
            {
                GUI_LoadingScreen.I.ShowFor(2f);
            }          
        }
        else
        {
            PushNotificationManager.ClearAllNotifications();
        }
    }

    private void OnApplicationQuit()
    {
        EndSession();
    }

    private void EndSession()
    {
        PushNotificationManager.AddReminderForAppPause();

        // allChannels stays null until the story has been loaded, so an early pause or quit skips
        // the loops.
        if (allChannels != null)
        {
            foreach (Story_Holder channel in allChannels)
            {
                GUI_LoopFactory.I.GetLoopManagerForChannel(channel).OnSessionEnded();
            }
        }
        TimeManager.I.AddNotificationForWaittime();

        Savegame.Save();
    }
    #endregion quit

    public void HardResetGame(string startNode = "") 
    {
        GUI_LoadingScreen.I.ShowFor(2);
        Savegame.ClearData();
        Application.Quit();
    }

    [ContextMenu("Restart Game")]
    public void RestartGame()
    {
        StartCoroutine(InternalRestartGame());
    }

    /// <summary>
    /// After one frame with the loading screen up, sound is reset, the save is cleared and sent to
    /// the watch, and each channel's loop is stopped and emptied. The military flag, timers, items
    /// and translations are then reset before the startup sequence reruns.
    /// </summary>
    private IEnumerator InternalRestartGame()
    {
        GUI_LoadingScreen.I.ShowFor(0);
        yield return null;

        Sound_BGLoopManager.I.ResetLoops();
        Sound_Manager.I.Reset();

        Savegame.ClearData();
        WatchCommunicationManager.I.SendSavegame(Savegame.I.ToString());
        
        foreach (Story_Holder channel in allChannels)
        {
            GUI_LoopFactory.I.GetLoopManagerForChannel(channel).Break();
            GUI_LoopFactory.I.GetLoopManagerForChannel(channel).ClearAllStorydata();
            channel.Reset();
        }

        ToggleMilitaryTreason(true);
        TimeManager.I.StopWaiting();
        Game_ItemHolder.I.Reset();
        GeneralTranslationHolder.I.Reset();

        StartCoroutine(Start_Game_Manager());
    }

    public static void ToggleMilitaryTreason(bool enable)
    {
        PlayerPrefs.SetInt(MILITARYTREASON, enable ? 1 : 0);
    }

    public static bool GetMilitaryTreasonAvailable()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so this is false until the flag has been
        // set to 1.
        return 1 == PlayerPrefs.GetInt(MILITARYTREASON);
    }

    private void OnReachedUnsavedNode()
    {
        if(LoadingFinished != null)
        {
            LoadingFinished();
        }
        
        // Re-enables loading-on-add for all channels now that replay has finished.
        foreach (Story_Holder channel in allChannels)
        {
            GUI_LoopFactory.I.GetLoopManagerForChannel(channel).LoadOnAddingItem();
        }

        // clears loaded nodes from savegame
        Savegame.I.ClearLoadingList();

        currentState = GameState.loop;
        Sound_BGLoopManager.I.FadeAtmoOverlay(true);

        GUI_LoadingScreen.I.ShowFor(-1);
    }

    public bool ShouldFastSkipTexts()
    {
        return IsLoading || Debug_Settings.I.autoSkipWaiting;
    }

    public void ShowTreasonButton(System.Action callBack)
    {
        if(TreasonButtonManager.I != null)
        {
            TreasonButtonManager.I.ShowTreasonButton(callBack);
        }
    }

    public void HideTreasonButton()
    {
        if (TreasonButtonManager.I != null)
        {
            TreasonButtonManager.I.HideTreasonButton();
        }
    }  

    public IEnumerator AddRestartGameToMainChannel()
    {
        // Waits until loading has finished so the story end is added after replayed content.
        yield return new WaitWhile(() => IsLoading);             

        Game_Loop mainLoop = GUI_LoopFactory.I.GetLoopManagerForChannel(Story_Holder.GetHolder("channel_1")) as Game_Loop;
        mainLoop.ExecuteStoryEnd();
    }

    public IEnumerator AddRestartGameToMilitaryChannel(string militaryChannelIdentifier)
    {
        yield return new WaitWhile(() => IsLoading);
        Game_MilitaryTextLoop loop = GUI_LoopFactory.I.GetLoopManagerForChannel(Story_Holder.GetHolder("channel_2")) as Game_MilitaryTextLoop;
        loop.ExecuteStoryEnd(militaryChannelIdentifier);
    }

    [ContextMenu("AddTextButton")]
    public void TestButton()
    {
        StartCoroutine(AddRestartGameToMilitaryChannel("safezone"));
    }
}
