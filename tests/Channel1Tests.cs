using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class Channel1Tests
{
    // Jobs 3, 4, 5: a message written with the writing indicator, a clicked decision continuing its
    // branch, a timed decision left alone taking the default edge; a restart on the same data
    // folder replays both choices from the save.
    [Fact]
    public void ClickedAndTimedOutDecisionsContinueTheirEdgesAndAreSaved()
    {
        string data = PlayerRun.NewDataFolder();
        var screens = PlayerRun.Screens(PlayerRun.Run(data, PlayerRun.FirstStart +
            "click Run to the river\nwait 1.2\nscreen\nwait 5\nscreen\nclick Go through the park\nwait 19\nscreen\nwait 10\nscreen\nquit\n"));

        Assert.Contains(". . .", screens[0]);
        Assert.Contains("[DecisionButton(Clone)] Run to the river. <chosen>", screens[1]);
        Assert.Contains("I am running. Ouch! I cut my leg on a fence.", screens[1]);
        Assert.Contains("[DecisionButtonTimed(Clone)] Hide behind the car!", screens[2]);
        Assert.DoesNotContain("You did not answer", screens[2]);
        Assert.Contains("You did not answer... I froze. They walked right past me.", screens[3]);

        string replay = PlayerRun.Screens(PlayerRun.Run(data, "wait 6\nscreen\nquit\n"))[0];
        Assert.Contains("Go through the park. <chosen>", replay);
        Assert.Contains("You did not answer... I froze. They walked right past me.", replay);
    }
}

[Collection("StoryRules")]
public class Channel1RuleTests
{
    // Job 8: a session header's label belongs to the node read before it, the first node is chapter 1.
    [Fact]
    public void SessionHeaderMarksTheNodeBeforeIt()
    {
        Story_MetaInfo meta;
        var nodes = new Dictionary<string, Story_Node>();
        foreach (Story_Node node in new Story_Reader().ReadStoryFromData("channel_s\nr1;v0_0;;;;;;\nr2;v1_0;;;;;;\n#;Chapter 2\nr3;v2_0;;;;;;\nr4;v3_0;;;;;;\n", out meta))
            nodes.Add(node.identifier, node);

        Assert.Equal(new[] { 1, 2, -1, -1 }, new[] { "0_0", "1_0", "2_0", "3_0" }.Select(id => nodes[id].SessionNumber));
    }

    // Job 4: the channel makes room for the decisions and afterwards goes back to its starting offsets.
    [Fact]
    public void ChannelScalerGoesBackToItsStartingOffsets()
    {
        var go = new GameObject("Channel", typeof(RectTransform));
        try
        {
            var rect = go.GetComponent<RectTransform>();
            rect.offsetMin = new Vector2(0f, 120f);
            rect.offsetMax = Vector2.zero;
            ChannelScaler scaler = go.AddComponent<ChannelScaler>();
            scaler.Minimize(200f);
            InProcess.Frames(1.5f);
            bool done = false;
            scaler.Maximize(() => done = true);
            InProcess.Frames(1.5f);

            Assert.True(done);
            Assert.True(rect.offsetMin == new Vector2(0f, 120f), rect.offsetMin.ToString());
            Assert.True(rect.offsetMax == Vector2.zero, rect.offsetMax.ToString());
        }
        finally
        {
            Object.DestroyImmediate(go);
        }
    }
}
