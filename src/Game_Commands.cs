/*
 * Parses story commands written as space-separated words and turns them into item changes,
 * condition checks, loop starts and a Reactions value for the caller. Each command first goes
 * through PrepareCommand, and the Resolve overloads then route on its first word. The node
 * overload handles end, copy, downtime, paywall and timed decisions, and the edge overload handles
 * copy. Both fall back to the general overload for checks, items, channels, encrypted areas,
 * specials and styles. Sub-resolvers consume the remaining words in order and report through
 * LogResolveSuccess or LogResolveError.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game_Commands
{
	/// <summary>
	/// The caller's outcome: none leaves flow alone, skipLine comes from a failed item check, and
	/// waitForMinigameSuccess comes while an encrypted area runs on the loop. The other values
	/// follow directly from their keywords.
	/// </summary>
	public enum Reactions { none, skipLine, downtime, breakLoop, waitForMinigameSuccess, paywall, storyEnded, switchToChannel_1, switchToChannel_2 }

	/// <summary>
	/// Keywords are compared against the lower-cased, bracket-free words from PrepareCommand, so
	/// each must stay lower-case to match.
	/// </summary>
	private const string copy = "copy";
	private const string copy_completeEdgeContent = "alledgecontents";
	private const string downtime = "downtime";
	private const string channel_startParallel = "startstory";
	private const string check = "check";
	private const string check_and = "and";
	private const string check_or = "or";
	private const string check_not = "not";
	private const string check_hasItem = "hasitem";
	private const string check_hasNoItem = "hasnoitem";
	private const string check_equal = "equal";
	private const string check_more = "more";
	private const string check_moreOrEqual = "moreorequal";
	private const string check_less = "less";
	private const string check_lessOrEqual = "lessorequal";
	private const string item = "item";
	private const string item_addItem = "add";
	private const string item_removeItem = "remove";
	private const string item_removeAllItems = "removeall";
	private const string item_multiple = "x";
	private const string encryptedarea = "encryptedarea";
	private const string encryptedarea_start = "start";
	private const string encryptedarea_end = "end";
	private const string encryptedarea_wait = "wait";
	private const string quickTimeDecision = "quicktimedecisions";
	private const string paywall = "paywall";
	private const string end = "end";
	private const string special = "special";
	private const string special_addMilitaryButton = "addmilitarybutton";
	private const string special_removeMilitaryButtons = "removemilitarybutton";
	private const string style = "style";
	private const string style_message = "message";
	private const string switchchannel = "switchchannel";

	/// <summary>
	/// Static, so every instance reports here. The arguments are the channel identifier and the
	/// message prefixed with Command-Resolver.
	/// </summary>
	public static System.Action<string, string> onCommandResolveError;
	public static System.Action<string, string> onCommandResolved;

	private Story_Holder channel;
	private Game_ItemHolder itemHolder;
	private I_GUIContentManagerBasics contentManager;

	/// <summary>
	/// Raw text of the command being resolved, kept for messages; nested Resolve calls overwrite
	/// it.
	/// </summary>
	private string currentCheckedCommand = string.Empty;
	/// <summary>
	/// When true, the general Resolve acts only on check and item commands and returns none for all
	/// others without logging.
	/// </summary>
	private bool logicOnly;

	/// <summary>
	/// Loop IDs whose encrypted area has started and not finished. Add allows duplicates, so a loop
	/// started twice needs two removals.
	/// </summary>
	List<int> runningEncryptedAreas = new List<int>();

	public Game_Commands(Game_ItemHolder itemHolder, Story_Holder channel, I_GUIContentManagerBasics contentManager, bool logicOnly = false)
	{
		this.channel = channel;
		this.itemHolder = itemHolder;
		this.contentManager = contentManager;
		this.logicOnly = logicOnly;
	}

	/// <summary>
	/// Handles a command attached to a story node. Words not handled here go to Resolve(command,
	/// loopID) with the full original text, which is tokenized again from the start.
	/// </summary>
	public Reactions Resolve(string command, Story_Node node, int loopID)
	{
		if (string.IsNullOrEmpty(command))
		{
			return Reactions.none;
		}

		List<string> commandBits = PrepareCommand(command, ref currentCheckedCommand);
		string bit = commandBits.Dequeue();

		if (bit.Equals(end))
		{
			LogResolveSuccess($"Breaking loop.");
			// Only channel_1 ends the story; in any other channel end just breaks the running
			// loop.
			return (channel.identifier.Equals("channel_1") ? Reactions.storyEnded : Reactions.breakLoop);
		}
		else if (bit.Equals(copy))
		{
			return ResolveCopy_Node(commandBits, node);
		}
		else if (bit.Equals(downtime))
		{
			return Reactions.downtime;
		}
		else if (bit.Equals(paywall))
		{
			return Reactions.paywall;
		}
		else if (bit.Equals(quickTimeDecision))
		{
			return ResolveQuicktimeDecision(commandBits, node);
		}
		else if(logicOnly)
		{
			return Resolve(command, loopID);
		}
		else
		{
			return Resolve(command, loopID);
		}
	}

	/// <summary>
	/// Only copy is handled with the edge; every other command is re-read from the start by the
	/// general overload.
	/// </summary>
	public Reactions Resolve(string command, Story_Edge edge, int loopID)
	{
		if (string.IsNullOrEmpty(command))
		{
			return Reactions.none;
		}

		List<string> commandBits = PrepareCommand(command, ref currentCheckedCommand);
		string bit = commandBits.Dequeue();

		if (bit.Equals(copy))
		{
			return ResolveCopy_Edge(commandBits, edge);
		}
		return Resolve(command, loopID);
	}

	/// <summary>
	/// Shared entry for commands that need no node or edge; an unknown first word logs an error and
	/// gives none.
	/// </summary>
	public Reactions Resolve(string command, int loopID)
	{
		if (string.IsNullOrEmpty(command))
		{
			return Reactions.none;
		}

		List<string> commandBits = PrepareCommand(command, ref currentCheckedCommand);
		string bit = commandBits.Dequeue();

		if (bit.Equals(check))
		{
			return ResolveChecks(commandBits);
		}
		else if (bit.Equals(item))
		{
			return ResolveItem(commandBits);
		}
		else if (logicOnly)
		{
			return Reactions.none;
		}
		else if (bit.Equals(channel_startParallel))
		{
			return ResolveStartloop(commandBits);
		}
		else if (bit.Equals(encryptedarea))
		{
			return ResolveEncryptedArea(commandBits, loopID);
		}
		else if (bit.Equals(special))
		{
			return ResolveSpecial(commandBits);
		}
		else if (bit.Equals(style))
		{
			return ResolveStyles(commandBits);
		}
		else if (bit.Equals(switchchannel))
		{
			// With no argument, the error is logged here and the generic unreadable-command error
			// below is logged as well.
			if (commandBits.Count == 0)
			{
				LogResolveError($"The location for command switch channel is missing");
			}
			else
			{
				// Any argument other than channel_1 selects channel 2.
				return commandBits[0] == "channel_1" ? Reactions.switchToChannel_1 : Reactions.switchToChannel_2;
			}
		}
		LogResolveError($"Game: Cant read {bit} for {currentCheckedCommand}");
		return Reactions.none;
	}

	/// <summary>
	/// Stores the raw command for messages, then lower-cases it and strips angle brackets before
	/// splitting it into words.
	/// </summary>
	private static List<string> PrepareCommand(string command, ref string currentCheckedCommand)
	{
		List<string> commandBits = new List<string>();
		currentCheckedCommand = command;
		command = command.ToLower();

		command = command.Replace("<", string.Empty);
		command = command.Replace(">", string.Empty);

		// Repeated spaces leave empty entries, which are dropped. Example: "<Item  Add Key>"
		// becomes item, add, key.
		string[] tempBits = command.Split(' ');
		for (int i = 0; i < tempBits.Length; i++)
		{
			if (string.IsNullOrEmpty(tempBits[i]))
			{
				continue;
			}
			commandBits.Add(tempBits[i]);
		}
		return commandBits;
	}

	#region Copy
	/// <summary>
	/// Appends every edge of the named node to this node's edge list, or hands off to the
	/// index-wise copy for alledgecontents.
	/// </summary>
	private Reactions ResolveCopy_Node(List<string> commandBits, Story_Node node)
	{
		string toCopy = commandBits.Dequeue();
		if (toCopy.Equals(copy_completeEdgeContent))
		{
			return ResolveCopy_Node_completeEdgeContent(commandBits, node);
		}

		// Only the first character is checked, so v12 and 12 name the same node.
		if (toCopy[0] == 'v')
		{
			toCopy = toCopy.Substring(1);
		}

		Story_Node toCopyNode = channel.GetNodeByIdentifier(toCopy);
		foreach (Story_Edge edge in toCopyNode.edges)
		{
			node.edges.Add(edge);
		}
		// Cleared after copying; an empty command resolves to none.
		node.command = string.Empty;
		LogResolveSuccess($"Successfully Copied Node {toCopy} into {node.identifier}.");
		return Reactions.none;
	}

	/// <summary>
	/// Copies the option command and content at matching indices. Example: a source with 3 edges
	/// and a target with 2 copies indices 0 and 1, then logs an error at index 2 and stops.
	/// </summary>
	private Reactions ResolveCopy_Node_completeEdgeContent(List<string> commandBits, Story_Node node)
	{
		string toCopy = commandBits.Dequeue();
		if (toCopy[0] == 'v')
		{
			toCopy = toCopy.Substring(1);
		}

		Story_Node toCopyNode = channel.GetNodeByIdentifier(toCopy);
		for (int i = 0; i < toCopyNode.edges.Count; i++)
		{
			if(i >= node.edges.Count)
			{
				LogResolveError($"{node.identifier} has less edges than {toCopy}: stoping copy process");
				break;
			}
			node.edges[i].option.command = toCopyNode.edges[i].option.command;
			node.edges[i].content = toCopyNode.edges[i].content;
		}
		LogResolveSuccess($"Successfully Copied Node {toCopy} into {node.identifier}.");
		return Reactions.none;
	}

	/// <summary>
	/// Replaces the edge's content with the content stored under the given identifier in this
	/// channel.
	/// </summary>
	private Reactions ResolveCopy_Edge(List<string> commandBits, Story_Edge edge)
	{
		string toCopy = commandBits.Dequeue();
		edge.content = channel.GetEdgeContentByIdentifier(toCopy);

		LogResolveSuccess($"Successfully Copied Edge {toCopy} into {edge.edgeIdentifier}.");
		return Reactions.none;
	}
	#endregion

	#region Checks
	/// <summary>
	/// Only hasitem and hasnoitem are understood after check.
	/// </summary>
	private Reactions ResolveChecks(List<string> commandBits)
	{
		string bit = commandBits.Dequeue();
		if (bit.Equals(check_hasItem))
		{
			return ResolveChecks_HasItem(commandBits, true);
		}
		else if (bit.Equals(check_hasNoItem))
		{
			return ResolveChecks_HasItem(commandBits, false);
		}
		LogResolveError($"Cant read {bit} for {currentCheckedCommand}");
		return Reactions.none;
	}

	private Reactions ResolveChecks_HasItem(List<string> commandBits, bool hasItem)
	{
		// The XOR skips the line when the list result disagrees with the wanted sense. For
		// hasitem, a false list gives skipLine; for hasnoitem, a true list does.
		if (ResolveChecks_HasItem_CheckList(commandBits) ^ hasItem)
		{
			LogResolveSuccess($"Itemcheck {currentCheckedCommand} returned false, line will be skipped.");
			return Reactions.skipLine;
		}
		LogResolveSuccess($"Itemcheck {currentCheckedCommand} returned true, line wont be skipped.");
		return Reactions.none;
	}

	/// <summary>
	/// Grammar: [not] item [equal|more|moreorequal|less|lessorequal n] [and|or rest]. Example:
	/// "hasitem key moreorequal 2 and not map" is count(key) &gt;= 2 &amp;&amp; !has(map).
	/// </summary>
	private bool ResolveChecks_HasItem_CheckList(List<string> commandBits)
	{
		string bit = commandBits.Dequeue();
		bool negated = false;
		if (bit.Equals(check_not))
		{
			negated = true;
			bit = commandBits.Dequeue();
		}

		string compareOp = string.Empty;
		bool hasItem = false;

		// More than one word left means a comparison or a connective follows the item name.
		if (commandBits.Count > 1)
		{
			compareOp = commandBits.Dequeue();
			int itemCount = -1;
			if (compareOp.Equals(check_equal))
			{
				itemCount = int.Parse(commandBits.Dequeue());
				hasItem = (itemHolder.GetItemCount(bit)) == itemCount;
			}
			else if (compareOp.Equals(check_more))
			{
				itemCount = int.Parse(commandBits.Dequeue());
				hasItem = (itemHolder.GetItemCount(bit)) > itemCount;
			}
			else if (compareOp.Equals(check_moreOrEqual))
			{
				itemCount = int.Parse(commandBits.Dequeue());
				hasItem = (itemHolder.GetItemCount(bit)) >= itemCount;
			}
			else if (compareOp.Equals(check_less))
			{
				itemCount = int.Parse(commandBits.Dequeue());
				hasItem = (itemHolder.GetItemCount(bit)) < itemCount;
			}
			else if (compareOp.Equals(check_lessOrEqual))
			{
				itemCount = int.Parse(commandBits.Dequeue());
				hasItem = (itemHolder.GetItemCount(bit)) <= itemCount;
			}

			// itemCount stays -1 when the word is not a comparison. That word then serves as the
			// connective, and only the item's presence is checked. A negative parsed number also
			// takes this branch.
			if (itemCount >= 0)
			{
				if (commandBits.Count > 0)
				{
					compareOp = commandBits.Dequeue();
				}
			}
			else
			{
				hasItem = itemHolder.CheckForItem(bit);
			}
		}
		else
		{
			hasItem = itemHolder.CheckForItem(bit);
		}
		// not inverts only this single item's result, before it is combined with the rest.
		hasItem ^= negated;
		// Connectives chain to the right without precedence, so "a or b and c" is a || (b && c).
		// Short-circuiting skips the rest once the result is settled.
		if (commandBits.Count > 0)
		{
			if (compareOp.Equals(check_or))
			{
				return hasItem || ResolveChecks_HasItem_CheckList(commandBits);
			}
			else if (compareOp.Equals(check_and))
			{
				return hasItem && ResolveChecks_HasItem_CheckList(commandBits);
			}
			LogResolveError($"Cant read {compareOp} for {currentCheckedCommand}");
		}
		return hasItem;
	}

	#endregion

	#region Item
	/// <summary>
	/// Picks add, remove or removeall and passes the rest to ResolveItemAnd.
	/// </summary>
	private Reactions ResolveItem(List<string> commandBits)
	{
		string bit = commandBits.Dequeue();
		if (bit.Equals(item_addItem))
		{
			return ResolveItemAnd(commandBits, true);
		}
		else if (bit.Equals(item_removeItem))
		{
			return ResolveItemAnd(commandBits, false);
		}
		else if (bit.Equals(item_removeAllItems))
		{
			return ResolveItemAnd(commandBits, false, true);
		}
		LogResolveError($"Cant read {bit} for {currentCheckedCommand}");
		return Reactions.none;
	}

	/// <summary>
	/// Each item defaults to 1 unit, or 999 for removeall, and "x n" overrides that count for this
	/// item only. Example: "add key x 3 and map" adds 3 key and 1 map. int.Parse throws on a
	/// non-numeric count.
	/// </summary>
	private Reactions ResolveItemAnd(List<string> commandBits, bool addItem, bool removeAll = false)
	{
		string itemToManip = commandBits.Dequeue();
		int count = removeAll ? 999 : 1;

		if (commandBits.Count > 0 && commandBits[0].Equals(item_multiple))
		{
			commandBits.Dequeue();
			count = int.Parse(commandBits.Dequeue());
		}

		if (addItem)
		{
			LogResolveSuccess($"Item added {itemToManip}.");
			itemHolder.AddItem(itemToManip, count);
		}
		else
		{
			LogResolveSuccess($"Item removed {itemToManip}.");
			itemHolder.RemoveItem(itemToManip, count);
		}

		if (commandBits.Count == 0)
		{
			return Reactions.none;
		}

		string bit = commandBits.Dequeue();
		if (bit.Equals(check_and))
		{
			return ResolveItemAnd(commandBits, addItem, removeAll);
		}

		LogResolveError($"Cant read {bit} for {currentCheckedCommand}");
		return Reactions.none;
	}
	#endregion

	private Reactions ResolveQuicktimeDecision(List<string> commandBits, Story_Node node)
	{
		string timeString = commandBits.Dequeue();
		// The parsed value goes straight into node.decisionTime; on failure TryParse leaves it 0.
		if(!float.TryParse(timeString, out node.decisionTime))
		{
			LogResolveError($"Cant read {timeString} as number for {currentCheckedCommand}");
			return Reactions.none;
		}
		LogResolveSuccess($"Starting timed decision with time: {node.decisionTime}");
		return Reactions.none;
	}

	/// <summary>
	/// Starts the node in channelID, then one more node per "and nodeID" pair in the same channel.
	/// The loop needs two words left, so a lone trailing word is ignored, and a word other than and
	/// is consumed without starting anything.
	/// </summary>
	private Reactions ResolveStartloop(List<string> commandBits)
	{
		string channelID = commandBits.Dequeue();
		string nodeID = commandBits.Dequeue();

		ResolveStartloopIntern(channelID, nodeID);

		while (commandBits.Count > 1)
		{
			string bit = commandBits.Dequeue();
			if (bit == check_and)
			{
				nodeID = commandBits.Dequeue();
				ResolveStartloopIntern(channelID, nodeID);
			}
		}

		return Reactions.none;
	}

	private Reactions ResolveStartloopIntern(string channelID, string nodeID)
	{
		if (string.IsNullOrEmpty(channelID) || string.IsNullOrEmpty(nodeID))
		{
			LogResolveError($"channelID or nodeID was empty!");
			return Reactions.none;
		}

		Game_Manager.I.StartLoop(channelID, nodeID);
		return Reactions.none;
	}

	/// <summary>
	/// end only returns none. wait returns waitForMinigameSuccess while this loop's area is still
	/// running. An unknown word also gives none.
	/// </summary>
	private Reactions ResolveEncryptedArea(List<string> commandBits, int loopID)
	{
		string command = commandBits.Dequeue();
		if (command.Equals(encryptedarea_start))
		{
			return ResolveMinigame_Start(commandBits, loopID);
		}
		else if (command.Equals(encryptedarea_end) || command.Equals(encryptedarea_wait))
		{
			return ResolveMinigame_Stop(commandBits, loopID, command.Equals(encryptedarea_wait));
		}
		return Reactions.none;
	}

	/// <summary>
	/// The difficulty must parse as an int, or nothing is registered. The remaining words are
	/// gathered into option, and the loop ID is then recorded as running.
	/// </summary>
	private Reactions ResolveMinigame_Start(List<string> commandBits, int loopID)
	{
		string difficultyString = commandBits.Dequeue();
		int difficulty = -1;
		if (!int.TryParse(difficultyString, out difficulty))
		{
			LogResolveError($"difficulty was not an int: {difficultyString} for {currentCheckedCommand}");
			return Reactions.none;
		}

		string option = string.Empty;
		if (commandBits.Count > 0)
		{
			difficultyString = commandBits.Dequeue();
			option += difficultyString;
		}

		while (commandBits.Count > 0)
		{
			difficultyString = commandBits.Dequeue();
			option = $"{option} {difficultyString}";
		}

		runningEncryptedAreas.Add(loopID);
		return Reactions.none;
	}

	/// <summary>
	/// Does nothing for loops with no running area. Otherwise it runs the given item command
	/// through the general Resolve before removing one entry for the loop.
	/// </summary>
	private void FinishedMinigame(int loopID, string itemManagementCommand)
	{
		if (!runningEncryptedAreas.Contains(loopID))
		{
			return;
		}

		if (!string.IsNullOrEmpty(itemManagementCommand))
		{
			Resolve(itemManagementCommand, loopID);
		}

		runningEncryptedAreas.Remove(loopID);
	}

	private Reactions ResolveMinigame_Stop(List<string> commandBits, int loopID, bool wait)
	{
		if (wait && runningEncryptedAreas.Contains(loopID))
		{
			return Reactions.waitForMinigameSuccess;
		}
		return Reactions.none;
	}

	/// <summary>
	/// Expects two words; only message changes anything, through the content manager.
	/// </summary>
	private Reactions ResolveStyles(List<string> commandBits)
	{
		string command = commandBits.Dequeue();
		string option = commandBits.Dequeue();

		if (command.Equals(style_message))
		{
			contentManager.ChangeMessageStyle(option);
			LogResolveSuccess($"Changing message-style to {option}");
		}

		return Reactions.none;
	}

	private Reactions ResolveSpecial(List<string> commandBits)
	{
		string command = commandBits.Dequeue();
		if (command.Equals(special_addMilitaryButton))
		{
			string toMsgChannel = commandBits.Dequeue();
			string toStartLoop = commandBits.Dequeue();

			LogResolveSuccess($"Showing special button for {toMsgChannel} {toStartLoop}");

			// A value of 1 starts the requested loop at once, and -1 starts a fixed node in the
			// same channel. Any other value shows a new-message notice and the treason buttons,
			// whose callbacks decide later.
			switch (Savegame.I.commitedTreason)
			{
				case 1:
					ResolveStartloopIntern(toMsgChannel, toStartLoop);
					break;
				case -1:
					ResolveStartloopIntern(toMsgChannel, "mc_9_4");
					break;
				default:
					NewMessageManager.I.NewMessage(toMsgChannel);
					TreasonButtonManager.I.ShowTreasonButton(
		   () =>
		   {
			   ResolveStartloopIntern(toMsgChannel, toStartLoop);
			   Savegame.I.CommitTreason(true);
		   },
		   () =>
		   {
			   // The no answer only has an effect while this item is held; otherwise it just logs.
			   if(Game_ItemHolder.I.CheckForItem("v108_1_die"))
			   {
				   Debug.Log("Hanna died");
				   ResolveStartloopIntern(toMsgChannel, "mc_9_4");
				   Savegame.I.CommitTreason(false);
			   }
			   else
			   {
				   Debug.Log("Hanna did not die");
			   }
		   }
		);
					break;
			}
		}
		if (command.Equals(special_removeMilitaryButtons))
		{
			// Hides the treason buttons through Game_Manager; this works independently of the add
			// branch above.
			Game_Manager.I.HideTreasonButton();
		}

		return Reactions.none;
	}

	/// <summary>
	/// Errors always reach the console, and the static event fires only when it has subscribers.
	/// </summary>
	private void LogResolveError(string error)
	{
		Debug.LogError($"Game: {error}");
		if (onCommandResolveError != null)
		{
			onCommandResolveError(channel.identifier, $"Command-Resolver: {error}");
		}
	}

	/// <summary>
	/// Console output depends on the debug setting, but subscribers are notified either way.
	/// </summary>
	private void LogResolveSuccess(string success)
	{
		if (Debug_Settings.I.showDetailedDebugLogs)
		{
			Debug.Log($"Game: {success}");
		}
		if (onCommandResolved != null)
		{
			onCommandResolved(channel.identifier, $"Command-Resolver: {success}");
		}
	}
}
