using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

// Jobs 24 and 25: the editor's tools; the tree analyzer's scene.
public class ToolTests
{
	[Fact]
	public void ReparseWritesOneFilePerLanguageColumn()
	{
		string data = PlayerRun.NewDataFolder();
		string assets = Path.Combine(data, "assets");
		Directory.CreateDirectory(Path.Combine(assets, "Resources", "CSV", "Translations"));
		// A row without an ID (or a numeric one) takes its key from the Block column.
		File.WriteAllText(Path.Combine(assets, "Resources", "CSV", "Translations", "table.csv"),
			"Block;ID;German;English;Comment;French;Spanish;Italian;Russian;Japanese;Chinese\n" +
			"Intro;Hello;Hallo;Hello;a greeting;Bonjour;Hola;Ciao;Privet;Konnichiwa;Nihao\n" +
			"Options_Back;;Zurueck;Back;;Retour;Atras;Indietro;Nazad;Modoru;Fanhui\n");

		PlayerRun.Run(data, "wait 1\n", $"--scene reparse --assets \"{assets}\"");

		string folder = Path.Combine(assets, "Resources", "Translations");
		Assert.Equal(new[] { "chinese.txt", "english.txt", "french.txt", "german.txt", "id.txt", "italian.txt", "japanese.txt", "russian.txt", "spanish.txt" },
			Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
		Assert.Equal(new[] { "ID", "Hello", "Options_Back" }, File.ReadAllLines(Path.Combine(folder, "id.txt")));
		Assert.Equal(new[] { "English", "Hello", "Back" }, File.ReadAllLines(Path.Combine(folder, "english.txt")));
		Assert.Equal(new[] { "German", "Hallo", "Zurueck" }, File.ReadAllLines(Path.Combine(folder, "german.txt")));
		Assert.Equal(new[] { "Chinese", "Nihao", "Fanhui" }, File.ReadAllLines(Path.Combine(folder, "chinese.txt")));
	}

	[Fact]
	public void TreeAnalyzerCountsTheShippedStoryAndOneGivenWithAssets()
	{
		string data = PlayerRun.NewDataFolder();
		var shipped = new StringBuilder();
		PlayerRun.Run(data, "quit\n", "--scene treeanalyzer", shipped);

		string assets = Path.Combine(data, "assets");
		string resources = Path.Combine(assets, "Resources");
		Directory.CreateDirectory(Path.Combine(resources, "Channels"));
		Directory.CreateDirectory(Path.Combine(resources, "Items"));
		Directory.CreateDirectory(Path.Combine(resources, "Translations"));
		File.WriteAllText(Path.Combine(resources, "Channels", "channel_1.csv"), "channel_1\n" + ToolRuleTests.Story);
		File.WriteAllText(Path.Combine(resources, "Items", "items.csv"), "Item;Note;Start item\nkey_card;;\n");
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Translations")))
			File.Copy(file, Path.Combine(resources, "Translations", Path.GetFileName(file)));
		var given = new StringBuilder();
		PlayerRun.Run(data, "quit\n", $"--scene treeanalyzer --assets \"{assets}\"", given);

		Assert.Contains("NUMBER OF STORYS: 8", shipped.ToString());
		Assert.Contains("NUMBER OF STORYS: 1", given.ToString());
	}
}

[Collection("StoryRules")]
public class ToolRuleTests
{
	// 0_0: two options; "a" leads to a downtime (an end), "b" to 2_0 with two options, each to the
	// end node 3_0. A hidden option (check hasitem) is not walked.
	internal const string Story =
		"r1;v0_0;;;;;;\n" +
		"r2;e0_0.1_0;0;;c1_011;;;;\n" +
		"r3;e0_0.1_0;1;;c1_012;;;;\n" +
		"r4;e0_0.2_0;0;;c1_014;;;;\n" +
		"r5;e0_0.2_0.2;0;;c1_015;;check hasitem key_card;;\n" +
		"r6;v1_0;;20;;;downtime;\n" +
		"r7;e1_0.3_0;1;;c1_016;;;;\n" +
		"r8;v2_0;;;;;;\n" +
		"r9;e2_0.3_0;0;;c1_017;;;;\n" +
		"r10;e2_0.3_0.2;0;;c1_018;;;;\n" +
		"r11;v3_0;;;;;end;\n";

	static void Leaves(Story_TreeAnalyzer.LineHolder holder, List<string> ends)
	{
		if (holder.nextNode == null)
			ends.Add(holder.edge.edgeIdentifier);
		else
			foreach (var h in holder.nextNode.lineHolder)
				Leaves(h, ends);
	}

	static Story_TreeAnalyzer.LineHolder Analyze(string rows)
	{
		Story_MetaInfo meta;
		// A channel name of its own: holders are kept by name.
		List<Story_Node> nodes = new Story_Reader().ReadStoryFromData("tools_" + Guid.NewGuid().ToString("N") + "\n" + rows, out meta);
		var holder = new Story_Holder(meta);
		foreach (Story_Node node in nodes)
			holder.AddNewNode(node);
		return new Story_TreeAnalyzer().Analyze(holder);
	}

	[Fact]
	public void AnalyzerWalksEveryBranchToItsEnd()
	{
		var ends = new List<string>();
		Leaves(Analyze(Story), ends);

		Assert.Equal(new[] { "e0_0.1_0", "e2_0.3_0", "e2_0.3_0.2" }, ends);

		// "a" passes through 1_0 and 3_0 back to 1_0 (a loop without choices); "b" copies an edge
		// that does not exist, so it has no content. Both end where they are, with no node after them.
		var looping = System.Threading.Tasks.Task.Run(() => Analyze(
			"r1;v0_0;;;;;;\n" +
			"r2;e0_0.1_0;0;;c1_011;;;;\n" +
			"r3;e0_0.2_0;0;;c1_012;;copy e9_9;;\n" +
			"r4;v1_0;;;;;;\n" +
			"r5;e1_0.3_0;1;;c1_014;;;;\n" +
			"r6;v3_0;;;;;;\n" +
			"r7;e3_0.1_0;1;;c1_015;;;;\n"));
		Assert.True(looping.Wait(TimeSpan.FromSeconds(20)));
		ends.Clear();
		Leaves(looping.Result, ends);
		Assert.Equal(new[] { "e0_0.1_0", "e0_0.2_0" }, ends);
	}

	[Fact]
	public void StringExtensionsWriteEightDigitColors()
	{
		Assert.Equal("<color=#000000ff>text</color>", "text".Black());
		Assert.Equal("<color=#7dfec7ff>text</color>", "text".Colored(0x7DFEC7FF));
	}
}
