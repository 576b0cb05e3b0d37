/*
 * The player's progress: every decision of a channel's loop (in the order it was made), the state
 * of every channel_2 key, the treason answer, the running downtimes and the time of the last
 * selection. Saved and loaded through SaveManager under "savegame".
 *
 * Replay: BuildLoadingList queues the saved decisions. A loop asks GetNextSave at each node; when
 * the queue's head is that node, its decision comes back and leaves the queue. Any other node ends
 * the queue (the save no longer matches the story), as does a loop that stops on its own
 * (Game_Loop.onReachedNotSavedNode), so loading always ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[Serializable]
public class Savegame
{
	private const string FILENAME = "savegame";

	private const string STAMP = "stamp";
	private const string TREASON = "treason";
	private const string NODE = "node";
	private const string LANDMARK = "landmark";

	public static Savegame I;
	public static event Action OnSameSaveCameIn = () => { };

	[Serializable]
	public class SavedNode
	{
		public string channelIdentifier;
		public string nodeIdentifier;
		public int decision;
	}

	[Serializable]
	public class SavedLandmark
	{
		public string key;
		public int state;
	}

	[Serializable]
	public class SavedWaitTimes
	{
		public string channelIdentifier;
		public string identifier;
		public string dateTimeString;
	}

	public DateTime lastSelectionStamp = DateTime.MinValue;

	/// <summary>
	/// 0: not answered yet, 1: treason committed, -1: refused.
	/// </summary>
	public int commitedTreason;

	private List<SavedNode> savedNodes = new List<SavedNode>();
	private List<SavedLandmark> savedLandmarks = new List<SavedLandmark>();
	private List<SavedWaitTimes> savedWaitTimes = new List<SavedWaitTimes>();

	[NonSerialized]
	private List<SavedNode> loadingList = new List<SavedNode>();

	/// <summary>
	/// Nothing played yet: no decision and no started game (SetStampToNow).
	/// </summary>
	public bool isEmpty
	{
		get { return savedNodes.Count == 0 && lastSelectionStamp == DateTime.MinValue; }
	}

	#region Files
	public static void Load()
	{
		I = SaveManager.GetInstance().Load<Savegame>(FILENAME);
		if (I == null)
			I = new Savegame();
	}

	public static void Save()
	{
		SaveManager.GetInstance().Save(I, FILENAME);
	}

	public static void ClearData()
	{
		SaveManager.GetInstance().Delete<Savegame>(FILENAME);
		I = new Savegame();
	}
	#endregion

	#region Nodes
	public void SetStampToNow()
	{
		lastSelectionStamp = DateTime.Now;
	}

	public void SaveNode(string channelIdentifier, string nodeIdentifier, int decision)
	{
		savedNodes.Add(new SavedNode { channelIdentifier = channelIdentifier, nodeIdentifier = nodeIdentifier, decision = decision });
		SetStampToNow();
	}

	/// <summary>
	/// The saved decision for this node when it is next in the loading list, else -1. With
	/// removeFromList the decision leaves the list, and a node that is not next ends the list.
	/// </summary>
	public int GetNextSave(string channelIdentifier, string nodeIdentifier, bool removeFromList = true)
	{
		SavedNode next = loadingList.Peek();
		if (next == null)
			return -1;

		if (next.channelIdentifier == channelIdentifier && next.nodeIdentifier == nodeIdentifier)
		{
			if (removeFromList)
				loadingList.Dequeue();
			return next.decision;
		}

		if (removeFromList)
		{
			Debug.LogWarning("Savegame: expected node " + next.nodeIdentifier + " of " + next.channelIdentifier + " but reached " + nodeIdentifier + ", loading ends here.");
			ClearLoadingList();
		}
		return -1;
	}
	#endregion

	#region LoadingList
	public void BuildLoadingList()
	{
		loadingList = new List<SavedNode>(savedNodes);

		Game_Loop.onReachedNotSavedNode -= EndLoadingList;
		Game_Loop.onReachedNotSavedNode += EndLoadingList;
	}

	public bool HasNodesInLoadingList()
	{
		return loadingList.Count > 0;
	}

	public void ClearLoadingList()
	{
		loadingList = new List<SavedNode>();
	}

	private static void EndLoadingList(string channelIdentifier)
	{
		if (I != null)
			I.ClearLoadingList();
	}
	#endregion

	#region Landmarks
	public void SaveLandmark(string key, int state)
	{
		foreach (SavedLandmark landmark in savedLandmarks)
		{
			if (landmark.key == key)
			{
				landmark.state = state;
				return;
			}
		}
		savedLandmarks.Add(new SavedLandmark { key = key, state = state });
	}

	/// <summary>
	/// The saved state of a channel_2 key, -1 when none is saved.
	/// </summary>
	public int GetSavestateByIdentifier(string key)
	{
		foreach (SavedLandmark landmark in savedLandmarks)
		{
			if (landmark.key == key)
				return landmark.state;
		}
		return -1;
	}
	#endregion

	public void CommitTreason(bool commited)
	{
		commitedTreason = commited ? 1 : -1;
	}

	#region WaitTimes
	public List<SavedWaitTimes> GetAllWaitTimes()
	{
		return savedWaitTimes;
	}

	public void ResetWaitList()
	{
		savedWaitTimes.Clear();
	}

	public void SaveWait(string channelIdentifier, string identifier, string dateTimeString)
	{
		savedWaitTimes.Add(new SavedWaitTimes { channelIdentifier = channelIdentifier, identifier = identifier, dateTimeString = dateTimeString });
	}
	#endregion

	#region Watch
	/// <summary>
	/// The save as sent to the watch, one line:
	/// "stamp=TICKS;treason=N;node=CHANNEL,NODE,DECISION;...;landmark=KEY,STATE;...".
	/// The running downtimes stay on the phone.
	/// </summary>
	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(STAMP + "=" + lastSelectionStamp.Ticks);
		builder.Append(";" + TREASON + "=" + commitedTreason);
		foreach (SavedNode node in savedNodes)
			builder.Append(";" + NODE + "=" + node.channelIdentifier + "," + node.nodeIdentifier + "," + node.decision);
		foreach (SavedLandmark landmark in savedLandmarks)
			builder.Append(";" + LANDMARK + "=" + landmark.key + "," + landmark.state);
		return builder.ToString();
	}

	private static Savegame FromString(string save)
	{
		Savegame savegame = new Savegame();
		foreach (string entry in save.Split(';'))
		{
			int separator = entry.IndexOf('=');
			if (separator < 0)
				continue;

			string name = entry.Remove(separator);
			string[] values = entry.Substring(separator + 1).Split(',');

			if (name == STAMP)
				savegame.lastSelectionStamp = new DateTime(long.Parse(values[0]));
			else if (name == TREASON)
				savegame.commitedTreason = int.Parse(values[0]);
			else if (name == NODE)
				savegame.savedNodes.Add(new SavedNode { channelIdentifier = values[0], nodeIdentifier = values[1], decision = int.Parse(values[2]) });
			else if (name == LANDMARK)
				savegame.savedLandmarks.Add(new SavedLandmark { key = values[0], state = int.Parse(values[1]) });
		}
		return savegame;
	}

	/// <summary>
	/// Takes in the save the watch sent. The same save fires OnSameSaveCameIn. Another save replaces
	/// this one (keeping the running downtimes); the decisions it has beyond this one's go into the
	/// loading list, so the waiting loop plays them; with none, OnSameSaveCameIn fires as well.
	/// </summary>
	public static void GotNewSaveStringFromWatch(string save)
	{
		if (save == I.ToString())
		{
			OnSameSaveCameIn();
			return;
		}

		Savegame newSave = FromString(save);
		newSave.savedWaitTimes = I.savedWaitTimes;
		for (int i = I.savedNodes.Count; i < newSave.savedNodes.Count; i++)
			newSave.loadingList.Add(newSave.savedNodes[i]);
		I = newSave;

		if (!I.HasNodesInLoadingList())
			OnSameSaveCameIn();
	}
	#endregion
}
