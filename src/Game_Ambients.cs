/*
 * Resolves the schischi column of a node or a line: "keyword/value", lower-cased by Story_Reader.
 * "mood/<MoodHandler.Mood>" sets the mood (MoodManager), "heartrate/<HeartMonitorManager.HeartRate>"
 * sets the heart rate (HeartMonitorManager), both by name. Other keywords and values, numbers among
 * them, are reported and skipped.
 */
using System;
using UnityEngine;

public class Game_Ambients
{
	private const string mood = "mood";
	private const string heartrate = "heartrate";

	public void Resolve(string schischi, Story_Node node, int loopID)
	{
		string[] bits = schischi.Trim().Split('/');
		string keyword = bits[0];
		string value = bits.Length > 1 ? bits[1] : string.Empty;

		if (keyword.Equals(mood))
		{
			MoodHandler.Mood newMood;
			if (Enum.TryParse(value, true, out newMood) && Enum.IsDefined(typeof(MoodHandler.Mood), newMood))
			{
				MoodManager.I.SetMood(newMood);
				return;
			}
		}
		else if (keyword.Equals(heartrate))
		{
			HeartMonitorManager.HeartRate newHeartRate;
			if (Enum.TryParse(value, true, out newHeartRate) && Enum.IsDefined(typeof(HeartMonitorManager.HeartRate), newHeartRate))
			{
				HeartMonitorManager.I.SetMood(newHeartRate);
				return;
			}
		}

		Debug.LogWarning("Game: Cant read ambient " + schischi + (node == null ? string.Empty : " at node " + node.identifier));
	}
}
