/*
 * Tests saving and resuming in two ways. SaveResumeTests drives scripted player runs through
 * PlayerRun on a data folder and checks the screens captured along the way. SaveResumeRuleTests
 * calls TimeManager, GUI_LoadingScreen and Savegame directly. Before most rule cases, NewSave
 * replaces the shared Savegame.I and its folder. Debug_Settings flags and the static Savegame
 * event are restored in finally blocks, because later tests see the same statics.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Jobs 2, 7, 9, 10, 11 through the player: a downtime, pause with its notifications, quit and a later
// start on the same data folder, a save coming in from the watch.
public class SaveResumeTests
{
	[Fact]
	public void DowntimeSurvivesQuitThenResumesAndAWatchSavePlaysItsNewChoice()
	{
		// Both runs use this folder, so the later run starts from the save and running downtime
		// that the first run left behind.
		string data = PlayerRun.NewDataFolder();
		var first = PlayerRun.Screens(PlayerRun.Run(data, PlayerRun.FirstStart +
			"click Run to the river\nwait 6\nclick Go through the park\nwait 16\nclick Hide behind the car\nwait 5\n" +
			"screen\npause\nscreen\nresume\nscreen\nquit\n"));

		Assert.Contains("HANNA IS BUSY.", first[0]);
		Assert.DoesNotContain("CONNECTION RESUMED.", first[0]);
		// Pausing during the downtime gives exactly three notifications: reminders at +24h and
		// +48h, and the one saying Hanna is back. After resume none are listed (first[2]).
		Assert.Equal(3, first[1].Split('\n').Count(l => l.StartsWith("notification:")));
		Assert.Contains("notification: +24h ", first[1]);
		Assert.Contains("notification: +48h ", first[1]);
		Assert.Contains("Hanna is back. Tap to answer her.", first[1]);
		Assert.DoesNotContain("notification:", first[2]);

		// The later start: the choices replayed at once, the intro gone, the downtime still running.
		string watchSave = "watch_save|stamp=" + DateTime.Now.Ticks + ";treason=0;node=channel_1,1_0,1;node=channel_1,2_1,0;" +
			"node=channel_1,3_1,0;node=channel_1,4_0,999;node=channel_1,6_0,0";
		// The watch save takes the current ticks as its stamp and lists node entries as channel,
		// node and choice. It reaches WatchCommunicationManager.OnCallBack only after the
		// 30-second wait, and later[2] shows its extra choice being played.
		var later = PlayerRun.Screens(PlayerRun.Run(data,
			"wait 3\nscreen\nwait 30\nscreen\nmessage WatchCommunicationManager OnCallBack " + watchSave + "\nwait 10\nscreen\nquit\n"));

		// On the later start the three earlier choices are replayed at once and marked chosen. The
		// downtime is still running and no AcceptButton is shown.
		Assert.Contains("Run to the river. <chosen>", later[0]);
		Assert.Contains("Go through the park. <chosen>", later[0]);
		Assert.Contains("Hide behind the car! <chosen>", later[0]);
		Assert.Contains("HANNA IS BUSY.", later[0]);
		Assert.DoesNotContain("CONNECTION RESUMED.", later[0]);
		Assert.DoesNotContain("[AcceptButton]", later[0]);

		// By now the downtime has ended: Hanna's message arrives and "Wait here for help." is
		// offered as a button line, with the "] " prefix.
		Assert.Contains("CONNECTION RESUMED.", later[1]);
		Assert.Contains("I am back. Are you still there?", later[1]);
		Assert.Contains("] Wait here for help.\n", later[1]);

		Assert.Contains("Wait here for help. <chosen>", later[2]);
		Assert.Contains("CONNECTION CLOSED.", later[2]);
	}
}

// TimeManager's wait rules and the watch save rules, called in-process (Savegame.I is shared with
// StoryRuleTests, hence the same collection).
[Collection("StoryRules")]
public class SaveResumeRuleTests
{
	/// <summary>
	/// Gives each case a fresh temp save folder and a new Savegame.I, and backdates the last
	/// choice. Downtimes count from that choice: after NewSave(15) a 20 s wait has 5 s left, while
	/// a 10 s wait ended 5 s ago.
	/// </summary>
	static void NewSave(double secondsSinceLastChoice)
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "saverules-" + Guid.NewGuid().ToString("N"));
		Savegame.I = new Savegame();
		Savegame.I.lastSelectionStamp = DateTime.Now.AddSeconds(-secondsSinceLastChoice);
	}

	[Fact]
	public void DowntimesCountFromTheLastChoiceAndARestartTakesTheRunningOnesBack()
	{
		NewSave(15);
		var time = new TimeManager();
		time.AddWaitingTime(20f, "channel_1", "4_0", null);
		time.AddWaitingTime(10f, "channel_1", "4_1", null);

		// A channel with no wait counts as finished.
		Assert.False(time.FinishedDowntime("channel_1", "4_0"));
		Assert.True(time.FinishedDowntime("channel_1", "4_1"));
		Assert.True(time.FinishedDowntime("channel_2", "4_0"));
		// Only the unfinished wait remains in the save.
		Assert.Equal("4_0", Assert.Single(Savegame.I.GetAllWaitTimes()).identifier);

		// A new start: the saved wait comes back; of two ends for one node the earlier one holds.
		var restarted = new TimeManager();
		Assert.False(restarted.FinishedDowntime("channel_1", "4_0"));
		// Two ends for one node: the end one second ago wins over the end in an hour, so the node
		// counts as finished.
		restarted.AddWaitingTime(DateTime.Now.AddSeconds(-1), "channel_1", "4_0", null);
		restarted.AddWaitingTime(DateTime.Now.AddHours(1), "channel_1", "4_0", null);
		Assert.True(restarted.FinishedDowntime("channel_1", "4_0"));

		restarted.AddWaitingTime(DateTime.Now.AddHours(1), "channel_2", "mc_1", null);
		// StopWaiting finishes every running wait and removes them all from the save.
		restarted.StopWaiting();
		Assert.True(restarted.FinishedDowntime("channel_2", "mc_1"));
		Assert.Empty(Savegame.I.GetAllWaitTimes());
	}

	[Fact]
	public void TheSixtySecondCapCountsFromNowAndQuickModeSavesNoWaits()
	{
		// The last choice was an hour ago, so without the cap even the 10 s wait would already be
		// over.
		NewSave(3600);
		try
		{
			Debug_Settings.I.maxDowntimeOf60Secs = true;
			var time = new TimeManager();
			time.AddWaitingTime(10f, "channel_1", "4_0", null);
			time.AddWaitingTime(5 * 3600f, "channel_1", "4_1", null);

			Assert.False(time.FinishedDowntime("channel_1", "4_0"));
			// With the cap, each saved end lies about 60 s from now, whatever length was asked (10
			// s or 5 h).
			foreach (Savegame.SavedWaitTimes wait in Savegame.I.GetAllWaitTimes())
			{
				// The end is stored as a date part and a time part joined by '|'. It is rebuilt as
				// date plus time of day.
				string[] parts = wait.dateTimeString.Split('|');
				DateTime end = DateTime.Parse(parts[0]) + DateTime.Parse(parts[1]).TimeOfDay;
				Assert.InRange(end, DateTime.Now.AddSeconds(50), DateTime.Now.AddSeconds(61));
			}

			// With auto skip on, the save afterwards holds no waits at all, the two earlier ones
			// included.
			Debug_Settings.I.autoSkipDowntime = true;
			time.AddWaitingTime(20f, "channel_1", "4_2", null);
			Assert.Empty(Savegame.I.GetAllWaitTimes());
		}
		finally
		{
			Debug_Settings.I.maxDowntimeOf60Secs = false;
			Debug_Settings.I.autoSkipDowntime = false;
		}
	}

	// A pause while the loading screen fades out after the replay shows it again for its time.
	[Fact]
	public void LoadingScreenShownDuringItsFadeOutStaysForItsTime()
	{
		// The object stays inactive while its components are wired, so they only start once their
		// private fields are set.
		var go = new GameObject("LoadingScreen", typeof(RectTransform));
		go.SetActive(false);
		try
		{
			CanvasGroup group = go.AddComponent<CanvasGroup>();
			GUI_LoadingIndicator indicator = go.AddComponent<GUI_LoadingIndicator>();
			InProcess.Set(indicator, "dots", new Image[0]);
			GUI_LoadingScreen loading = go.AddComponent<GUI_LoadingScreen>();
			InProcess.Set(loading, "loadingIndicator", group);
			InProcess.Set(loading, "indicator", indicator);
			go.SetActive(true);

			// ShowFor(0), then ShowFor(-1), then one 0.05 s tick put the screen into its fade-out.
			// ShowFor(2) during that fade must keep it active and enabled half a second later.
			loading.ShowFor(0);
			loading.ShowFor(-1);
			EngineLoop.Tick(0.05f);
			loading.ShowFor(2);
			InProcess.Frames(0.5f);

			Assert.True(go.activeSelf);
			Assert.True(loading.enabled);
		}
		finally
		{
			UnityEngine.Object.DestroyImmediate(go);
		}
	}

	[Fact]
	public void TheSameWatchSaveRaisesOnSameSaveCameInAndOneWithNothingNewIsTakenIn()
	{
		int same = 0;
		Action count = () => same++;
		// OnSameSaveCameIn is static, so the counter is removed in finally.
		Savegame.OnSameSaveCameIn += count;
		try
		{
			NewSave(5);
			Savegame.I.SaveNode("channel_1", "1_0", 1);
			Savegame.I.SaveLandmark("mc_1", 2);
			Savegame.I.SaveWait("channel_1", "4_0", "wait");
			Savegame phone = Savegame.I;

			// The phone's own save string, handed back as if from the watch, raises the event once
			// and keeps the same Savegame instance.
			Savegame.GotNewSaveStringFromWatch(phone.ToString());
			Assert.Equal(1, same);
			Assert.Same(phone, Savegame.I);

			// This save has stamp 0 and treason=1. It raises the event too, yet replaces
			// Savegame.I: its treason is taken, landmark mc_1 is gone (-1), nothing is left to
			// replay, and one wait time remains.
			Savegame.GotNewSaveStringFromWatch("stamp=0;treason=1;node=channel_1,1_0,0");
			Assert.Equal(2, same);
			Assert.NotSame(phone, Savegame.I);
			Assert.Equal(1, Savegame.I.commitedTreason);
			Assert.Equal(-1, Savegame.I.GetSavestateByIdentifier("mc_1"));
			Assert.False(Savegame.I.HasNodesInLoadingList());
			Assert.Single(Savegame.I.GetAllWaitTimes());
		}
		finally
		{
			Savegame.OnSameSaveCameIn -= count;
		}
	}
}
