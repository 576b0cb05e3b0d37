/*
 * Thin wrappers that send named custom events to Unity Analytics when the player reaches a
 * chapter, opens the military channel or the settings, enables quick mode or touches certain UI
 * elements. Two events carry one parameter each, and the rest are sent with the event name alone.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;

public static class AppAnalytics
{
	//names of event-fields to track
	private const string SESSION = "Session";
	private const string SESSIONREACHED = "SessionReached";
	private const string OPENEDMILITARYCHANNEL = "Opened Military Channel";
	private const string SETTINGSOPEN = "Opened Settings";
	private const string QUICKMODE = "Enabled QuickMode";
	private const string VOICE = "Touched Voice Transcriptor";
	private const string HEART = "Touched Heart Rate Monitor";
	private const string HANNA = "Touched Hanna in Military Channel";

	//EVENTS
	public static void ReachedChapter(int sessionNumber)
	{
		// The session number is sent under a key that equals the event name itself.
		Analytics.CustomEvent(SESSIONREACHED, new Dictionary<string, object>
		{
			{SESSIONREACHED, sessionNumber}
		});
	}

	public static void OpenedMilitaryChannel()
	{
		// Reads the session from the loop manager of channel_1, which must be a Game_Loop or the
		// Session access throws.
		int currentSession = (WonderSingleton<GUI_LoopFactory>.I.GetLoopManagerForChannel(Story_Holder.GetHolder("channel_1")) as Game_Loop).Session;

		Analytics.CustomEvent(OPENEDMILITARYCHANNEL, new Dictionary<string, object>
		{
			{SESSION, currentSession}
		});
	}

	public static void SettingsOpened()
	{
		Analytics.CustomEvent(SETTINGSOPEN);
	}

	public static void ActivatedQuickMode()
	{
		Analytics.CustomEvent(QUICKMODE);
	}
	public static void ClickedVoiceTranscriptor()
	{
		Analytics.CustomEvent(VOICE);
	}
	public static void ClickedHeartMonitor()
	{
		Analytics.CustomEvent(HEART);
	}
	public static void ClickedHannaInMilitaryChannel()
	{
		Analytics.CustomEvent(HANNA);
	}
}
