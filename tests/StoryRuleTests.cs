/*
 * Tests the story rules in-process. Story_Reader turns semicolon rows into nodes, edges and lines,
 * and reports faults through a static callback. Game_Commands resolves check, item and copy
 * commands, and Game_NodeInterpreter picks the shown options and the default edge. Story_Loader
 * parses files over several calls. Savegame stores, reloads and replays choices. Read and Holder
 * are the helpers most cases build on, and the shared statics keep the class in the non-parallel
 * StoryRules collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep static singletons (reader/command handlers, Savegame.I, the save manager): these
// tests run alone, not beside other test classes.
[CollectionDefinition("StoryRules", DisableParallelization = true)]
public class StoryRulesCollection { }

// Rules the story rests on, called in-process: Story_Reader, Game_Commands, Game_NodeInterpreter, Savegame.
[Collection("StoryRules")]
public class StoryRuleTests
{
	// Node 2_0: two plain options (the second copies the first's messages), a key-card option, a
	// default edge and a second edge without an option. 2_1 copies 2_0; 5_0 has one option.
	const string Story =
		"r1;v2_0;;;;;;\n" +
		"r2;e2_0.3_0;0;;c1_011;;;;\n" +
		"r3;e2_0.3_0;1;;c1_012;;;;\n" +
		"r4;e2_0.3_0.2;0;;c1_014;;copy e2_0.3_0;;\n" +
		"r5;e2_0.3_0.3;0;;c1_015;;check hasitem key_card;;\n" +
		"r6;e2_0.3_0.3;1;;c1_016;;item remove key_card;;\n" +
		"r7;e2_0.4_0;1;;c1_017;;;;\n" +
		"r8;e2_0.4_1;1;;c1_018;;;;\n" +
		"r9;v2_1;;;;;copy v2_0;\n" +
		"r10;v5_0;;;;;;\n" +
		"r11;e5_0.6_0;0;;c1_020;;check hasitem x;;\n" +
		"r12;e5_0.6_0;1;;c1_021;;;;\n";

	/// <summary>
	/// onReadingError is static, so it is cleared in finally. Otherwise later reads elsewhere would
	/// keep adding to this list.
	/// </summary>
	static List<Story_Node> Read(string rows, List<string> errors, out Story_MetaInfo meta)
	{
		Story_Reader.onReadingError = errors.Add;
		try { return new Story_Reader().ReadStoryFromData(rows, out meta); }
		finally { Story_Reader.onReadingError = null; }
	}

	/// <summary>
	/// The first row is the channel name. A Guid name gives each holder its own name, since holders
	/// are kept by name. Reading errors are dropped here.
	/// </summary>
	static Story_Holder Holder(string rows)
	{
		Story_MetaInfo meta;
		List<Story_Node> nodes = Read("rules_" + Guid.NewGuid().ToString("N") + "\n" + rows, new List<string>(), out meta);
		Story_Holder holder = new Story_Holder(meta);
		foreach (Story_Node node in nodes)
			holder.AddNewNode(node);
		return holder;
	}

	[Fact]
	public void ReaderBuildsNodesEdgesAndLinesFromGoodRows()
	{
		var errors = new List<string>();
		Story_MetaInfo meta;
		// Column three decides the role of an edge row: 0 makes the row the edge's option, while 1
		// and 2 make it content lines in that order. Column four is a wait time, and column five
		// is the line or option key.
		var nodes = Read("channel_t\n" +
			"r1;v4_0;;1,5;;;Quicktimedecisions 8;Mood/Calm\n" +
			"r2;e4_0.v1_0;1;2;c1_001;unused;Item Add X;;A Comment\n" +
			"r3;e4_0.v1_0;0;;c1_004;;check hasitem x;;\n" +
			"\n" +
			"r4;e4_0.v1_0;2;;c1_002;a\\;b;;;\n" +
			"r5;;;;;;;\n" +
			"r6;v1_0;;;;;;\n" +
			"r7;e1_0;1;;c1_003;;;;\n" +
			"r8;mc_1;;;;;;\n" +
			"r9;mc_1.1;1;;c2_001;;;;\n", errors, out meta).ToDictionary(n => n.identifier);

		Assert.Empty(errors);
		Assert.Equal("channel_t", meta.identifier);
		// The blank line and the row with an empty key make no node and no error.
		Assert.Equal(new[] { "1_0", "4_0", "mc_1" }, nodes.Keys.OrderBy(k => k));

		Story_Node node = nodes["4_0"];
		// "1,5" is read with a comma as the decimal point, giving 1.5.
		Assert.Equal(1.5f, node.waitTime);
		// Commands and the node's last column are lowercased, while the line comment keeps its
		// case (see first.comment).
		Assert.Equal("quicktimedecisions 8", node.command);
		Assert.Equal("mood/calm", node.schischi);
		Assert.Same(GeneralTranslationHolder.I.GetText("v4_0"), node.text);

		// The three rows with key e4_0.v1_0 merge into one edge.
		Story_Edge edge = Assert.Single(node.edges);
		Assert.Equal("e4_0.v1_0", edge.edgeIdentifier);
		// The "v" before the target node is dropped.
		Assert.Equal("1_0", edge.nextNodeIdentifier);
		Assert.Equal("c1_004", edge.option.identifier);
		Assert.Equal("check hasitem x", edge.option.command);
		Assert.Equal(new[] { "c1_001", "c1_002" }, edge.content.lines.Select(l => l.identifier));
		Story_Line first = edge.content.lines[0];
		Assert.Equal(2f, first.waitTime);
		Assert.Equal("item add x", first.command);
		Assert.Equal("A Comment", first.comment);
		Assert.Same(GeneralTranslationHolder.I.GetText("c1_001"), first.text);
		// "a\;b" is one text field: the command column after it stays empty.
		Assert.False(edge.content.lines[1].hasCommand);

		// An edge key without a target makes an end edge, with no option and an empty next node.
		Story_Edge end = Assert.Single(nodes["1_0"].edges);
		Assert.Null(end.option);
		Assert.Equal(string.Empty, end.nextNodeIdentifier);
		Assert.Equal("c2_001", Assert.Single(Assert.Single(nodes["mc_1"].edges).content.lines).identifier);
	}

	[Fact]
	public void ReaderReportsAndDropsFaultyRows()
	{
		var errors = new List<string>();
		Story_MetaInfo meta;
		var nodes = Read("channel_f\n" +
			"r1;v0_0;;1;;;;\n" +
			"r2;v0_0;;2;;;;\n" +
			"r3;x1;;;;;;\n" +
			"r4;m;;;;;;\n" +
			"r5;v;;;;;;\n" +
			"r6;e9_9.1_0;1;;c1_001;;;;\n" +
			"r7;e0_0.1_0;1;;;;;;\n", errors, out meta);

		// Six errors: the duplicate 0_0 (the first row is kept, hence wait 1), unknown keys x1 and
		// m, a "v" with no identifier, an edge to the missing node 9_9, and r7 with no line key.
		// r7 is still kept as a line with a null identifier.
		Assert.Equal(6, errors.Count);
		Assert.Contains(errors, e => e.Contains("assigned twice: 0_0"));
		Assert.Contains(errors, e => e.Contains("r3;x1"));
		Assert.Contains(errors, e => e.Contains("r4;m"));
		Assert.Contains(errors, e => e.Contains("does not have an identifier"));
		Assert.Contains(errors, e => e.Contains("No Node found for identifier 9_9"));
		Assert.Contains(errors, e => e.Contains("reading key") && e.Contains("r7;"));

		Story_Node node = Assert.Single(nodes);
		Assert.Equal(1f, node.waitTime);
		Assert.Null(Assert.Single(Assert.Single(node.edges).content.lines).identifier);
	}

	[Theory]
	[InlineData("check hasitem a", true)]
	[InlineData("check hasitem b", false)]
	[InlineData("check hasnoitem b", true)]
	[InlineData("check hasitem not a", false)]
	[InlineData("<Check HasItem B or A>", true)]
	[InlineData("check hasitem a and b", false)]
	[InlineData("check hasitem a equal 2 and not b", true)]
	[InlineData("check hasitem a more 2", false)]
	[InlineData("check hasitem a moreorequal 2", true)]
	[InlineData("check hasitem a less 2", false)]
	[InlineData("check hasitem a lessorequal 2", true)]
	public void CheckCommandsSkipTheLineWhenTheConditionFails(string command, bool shown)
	{
		// Item "a" has count 2. For example, "a equal 2 and not b" holds since 2 equals 2 and b is
		// absent, while "a more 2" fails since 2 is not above 2. Case and angle brackets do not
		// matter.
		var items = new Game_ItemHolder();
		items.AddItem("a", 2);
		var commands = new Game_Commands(items, Holder(string.Empty), null);

		// Resolve returns none when the line is shown and skipLine when its condition fails.
		Assert.Equal(shown ? Game_Commands.Reactions.none : Game_Commands.Reactions.skipLine, commands.Resolve(command, 0));
	}

	[Fact]
	public void ItemCommandsAddAndRemoveWithCountsAndChains()
	{
		var items = new Game_ItemHolder();
		var commands = new Game_Commands(items, Holder(string.Empty), null);

		// "x 3" sets the count to add, "and" chains items, and an item without a count adds one.
		commands.Resolve("item add a x 3 and b", 0);
		Assert.Equal((3, 1), (items.GetItemCount("a"), items.GetItemCount("b")));
		commands.Resolve("item remove a", 0);
		commands.Resolve("item add b x 4", 0);
		// After removing one a (3 to 2) and adding four b (1 to 5).
		Assert.Equal((2, 5), (items.GetItemCount("a"), items.GetItemCount("b")));
		commands.Resolve("item removeall a and b", 0);
		Assert.Equal((0, 0), (items.GetItemCount("a"), items.GetItemCount("b")));
		// Counts never go below 0.
		commands.Resolve("item remove a x 2", 0);
		// The removal from 0 left a at 0, so one add gives 1.
		commands.Resolve("item add a", 0);
		Assert.Equal(1, items.GetItemCount("a"));
	}

	[Fact]
	public void CopyCommandsTakeAnotherNodesEdgesOrTheirContents()
	{
		Story_Holder holder = Holder(Story);
		var commands = new Game_Commands(new Game_ItemHolder(), holder, null);
		Story_Node source = holder.GetNodeByIdentifier("2_0");

		Story_Node copy = holder.GetNodeByIdentifier("2_1");
		// 2_1's own command copies 2_0's edges. The command is then cleared, so it does not run
		// again.
		commands.Resolve(copy.command, copy, 0);
		Assert.Equal(source.edges, copy.edges);
		Assert.False(copy.hasCommand);

		// 5_0 has fewer edges than 2_0: its one option takes the first edge's condition and messages.
		var errors = new List<string>();
		// The error callback is static and gets channel and message, so it is reset in finally.
		Game_Commands.onCommandResolveError = (channel, error) => errors.Add(error);
		Story_Node target = holder.GetNodeByIdentifier("5_0");
		try { commands.Resolve("copy alledgecontents v2_0", target, 0); }
		finally { Game_Commands.onCommandResolveError = null; }
		// The copied option has no command, because 2_0's first option row has none; 5_0's own
		// "check hasitem x" is gone. The content is the same object, not a copy.
		Assert.Null(target.edges[0].option.command);
		Assert.Same(source.edges[0].content, target.edges[0].content);
		Assert.Contains(errors, e => e.Contains("has less edges"));
	}

	[Fact]
	public void InterpreterHidesFailedOptionsAndTakesTheFirstEdgeWithoutOptionAsDefault()
	{
		Story_Holder holder = Holder(Story);
		var items = new Game_ItemHolder();
		var commands = new Game_Commands(items, holder, null);
		Story_Node node = holder.GetNodeByIdentifier("2_0");
		Story_Edge defaultEdge;

		// Without key_card, option e2_0.3_0.3 fails its check and is left out. Of the two edges
		// without an option, the first becomes the default.
		var options = Game_NodeInterpreter.Interpret(node, commands, null, 0, out defaultEdge);
		Assert.Equal(new[] { "e2_0.3_0", "e2_0.3_0.2" }, options.Select(e => e.edgeIdentifier));
		Assert.Equal("e2_0.4_0", defaultEdge.edgeIdentifier);
		// The option's command "copy e2_0.3_0" gives it that edge's messages.
		Assert.Same(options[0].content, options[1].content);

		// With the key card the third option passes its check and comes last.
		items.AddItem("key_card", 1);
		options = Game_NodeInterpreter.Interpret(node, commands, null, 0, out defaultEdge);
		Assert.Equal("e2_0.3_0.3", options.Last().edgeIdentifier);

		// A null node gives an empty list and a null default edge.
		Assert.Empty(Game_NodeInterpreter.Interpret(null, commands, null, 0, out defaultEdge));
		Assert.Null(defaultEdge);
	}

	// Two items files parsed one file a call: each channel is read and registered once, and the
	// second items file is still read.
	[Fact]
	public void LoaderReadsEachChannelOnceWhenItemsTakeSeveralParses()
	{
		Assert.NotNull(GeneralTranslationHolder.I);
		string name = "loader_" + Guid.NewGuid().ToString("N");
		string resources = Path.Combine(Path.GetTempPath(), name, "Resources");
		Directory.CreateDirectory(Path.Combine(resources, "Items"));
		Directory.CreateDirectory(Path.Combine(resources, "Channels"));
		// Each items file has a header row and one item named after the Guid, with its start-item
		// column set.
		File.WriteAllText(Path.Combine(resources, "Items", "a.csv"), "Item;Note;Start item\n" + name + "_a;;x\n");
		File.WriteAllText(Path.Combine(resources, "Items", "b.csv"), "Item;Note;Start item\n" + name + "_b;;x\n");
		File.WriteAllText(Path.Combine(resources, "Channels", "c.csv"), name + "\nr1;v0_0;;;;;;\n");

		string dataPath = Application.dataPath;
		// dataPath is pointed at the temp folder so the loader finds these Resources. It is
		// restored in finally even if loading throws.
		Application.dataPath = Path.GetDirectoryName(resources);
		try
		{
			// LoadFiles, then Parse(1) up to three times; the loader must be done within those
			// calls.
			Story_Loader.LoadFiles();
			for (int i = 0; i < 3 && !Story_Loader.IsDone; i++)
				Story_Loader.Parse(1);
		}
		finally { Application.dataPath = dataPath; }

		Assert.True(Story_Loader.IsDone);
		Assert.Same(Assert.Single(Story_Loader.Result), Story_Holder.GetHolder(name));
		// The second items file was read, so a new item holder starts with one of its item.
		Assert.Equal(1, new Game_ItemHolder().GetItemCount(name + "_b"));
	}

	[Fact]
	public void SavedDecisionsComeBackInOrderAfterSaveAndLoad()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid().ToString("N"));
		// ClearData and then Load on a fresh folder give an empty save.
		Savegame.ClearData();
		Savegame.Load();
		Assert.True(Savegame.I.isEmpty);

		Savegame.I.SaveNode("channel_1", "1_0", 1);
		Savegame.I.SaveNode("channel_2", "mc_1", 0);
		Savegame.I.SaveNode("channel_1", "2_0", 2);
		Savegame.I.SaveLandmark("beacon", 1);
		// The landmark saved twice keeps its last state, 2, and a landmark never saved reads -1.
		Savegame.I.SaveLandmark("beacon", 2);
		// CommitTreason(false) reads back as -1 after the reload.
		Savegame.I.CommitTreason(false);
		Savegame.I.SaveWait("channel_1", "4_0", "stamp");
		Savegame.Save();
		// With Savegame.I cleared, Load has to read from disk.
		Savegame.I = null;
		Savegame.Load();

		Assert.False(Savegame.I.isEmpty);
		Assert.Equal(-1, Savegame.I.commitedTreason);
		Assert.Equal((2, -1), (Savegame.I.GetSavestateByIdentifier("beacon"), Savegame.I.GetSavestateByIdentifier("downtown")));
		Assert.Single(Savegame.I.GetAllWaitTimes());

		// Replay follows save order across channels: 1_0, then mc_1, then 2_0. GetNextSave returns
		// the next saved choice and moves on, but with false it does not move on, as the repeated
		// mc_1 call shows. A node with no saved choice gives -1.
		Savegame.I.BuildLoadingList();
		Assert.Equal(1, Savegame.I.GetNextSave("channel_1", "1_0"));
		Assert.Equal(0, Savegame.I.GetNextSave("channel_2", "mc_1", false));
		Assert.Equal(0, Savegame.I.GetNextSave("channel_2", "mc_1"));
		Assert.Equal(2, Savegame.I.GetNextSave("channel_1", "2_0"));
		Assert.False(Savegame.I.HasNodesInLoadingList());
		Assert.Equal(-1, Savegame.I.GetNextSave("channel_1", "3_1"));
	}

	[Fact]
	public void ReplayEndsAtANodeThatIsNotNextOrWhenALoopReachesAnUnsavedNode()
	{
		// This save is only in memory, with nothing written to disk.
		Savegame.I = new Savegame();
		Savegame.I.SaveNode("channel_1", "1_0", 0);
		Savegame.I.SaveNode("channel_1", "2_0", 1);
		Savegame.I.BuildLoadingList();

		// 2_0 is not the next node (1_0 is), so -1 comes back, and with false the list stays.
		Assert.Equal(-1, Savegame.I.GetNextSave("channel_1", "2_0", false));
		Assert.True(Savegame.I.HasNodesInLoadingList());
		// Without false, asking for a node that is not next empties the loading list and ends the
		// replay.
		Assert.Equal(-1, Savegame.I.GetNextSave("channel_2", "1_0"));
		Assert.False(Savegame.I.HasNodesInLoadingList());

		Savegame.I.BuildLoadingList();
		// Reaching an unsaved node in the game loop also empties the list.
		Game_Loop.onReachedNotSavedNode("channel_1");
		Assert.False(Savegame.I.HasNodesInLoadingList());
	}
}
