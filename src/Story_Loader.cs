/*
 * Loads item and channel CSV files from Resources and parses them, through static state, into game
 * items and Story_Holder stories. Call LoadFiles first to fill the pending lists, then call Parse
 * with a budget. Each parsed item file costs one unit, while channel parsing runs in full and ends
 * the pass. IsDone becomes true once both pending lists are empty, and Result then exposes the
 * stories.
 */
using System.Collections.Generic;

public class Story_Loader
{
    public const string FILEEXTENSION = ".csv";
    public const string SLASH = "/";
    public const string SPACEDSLASH = " / ";

    /// <summary>
    /// Item files parsed so far; used to remove them from allItems when the budget runs out partway
    /// through the list.
    /// </summary>
    private static List<FileManagement.TextfileHolder> itemsParsed = new List<FileManagement.TextfileHolder>();
    public static List<FileManagement.TextfileHolder> channelsParsed = new List<FileManagement.TextfileHolder>();

    public static readonly Story_Loader I = new Story_Loader();

    public static bool IsDone
    {
        // Also true before LoadFiles runs, since null lists count as done.
        get { return (allItems == null || allItems.Count == 0) && (allChannels == null || allChannels.Count == 0); }
    }

    public static List<Story_Holder> Result
    {
        get { return allStories; }
    }

    private static List<FileManagement.TextfileHolder> allItems;
    private static List<FileManagement.TextfileHolder> allChannels;
    private static List<Story_Holder> allStories;

    private static int executionsToGo = 0;

    public static void LoadFiles()
    {
        allItems = FileManagement.LoadAllTextfilesAtPath("Items", FILEEXTENSION);
        allChannels = FileManagement.LoadAllTextfilesAtPath("Channels", FILEEXTENSION);
        allStories = new List<Story_Holder>();
    }

    public static void Parse(int executions)
    {
        // The loop body runs at most once, because LoadAllTexts always sets the budget to 0.
        // Example: Parse(3) with 5 item files parses 3, removes them from allItems, then parses
        // every channel; IsDone stays false because 2 items remain. A budget of 0 or less parses
        // nothing.
        executionsToGo = executions;

        while (executionsToGo > 0)
        {
            ParseItems(ref executionsToGo);
            LoadAllTexts(ref executionsToGo);
        }
    }

    private static void ParseItems(ref int executionsToGo)
    {
        if (allItems == null || allItems.Count == 0)
            return;

        foreach (var item in allItems)
        {
            var parsedItems = Story_ItemReader.GetAllItemsFromText(item.content);
            foreach (var parsedItem in parsedItems)
                Game_ItemHolder.AddGeneralItem(parsedItem);

            itemsParsed.Add(item);
            executionsToGo--;
            // Budget used up: only the files parsed so far are dropped, so a later Parse resumes
            // with the rest.
            if (executionsToGo <= 0)
            {
                ClearItemsToGo(itemsParsed);
                return;
            }
        }

        // Every remaining file was parsed, so the pending list is emptied.
        ClearItemsToGo(null);
    }

    private static void ClearItemsToGo(List<FileManagement.TextfileHolder> items)
    {
        if (items == null)
        {
            allItems.Clear();
            return;
        }

        foreach (var item in items)
        {
            allItems.Remove(item);
        }
    }

    public static void LoadAllTexts(ref int executionsToGo)
    {
        // With no channels left, the pass ends immediately.
        if (allChannels == null || allChannels.Count == 0)
        {
            executionsToGo = 0;
            return;
        }

        var reader = new Story_Reader();
        foreach (var channel in allChannels)
        {
            Story_MetaInfo metaInfo;
            var nodes = reader.ReadStoryFromData(channel.content, out metaInfo);
            var newStory = new Story_Holder(metaInfo);
            foreach (var node in nodes)
            {
                newStory.AddNewNode(node);
            }

            allStories.Add(newStory);
            channelsParsed.Add(channel);
        }

        ClearStoriesToGo(null);
        // Duplicate keys from Story_Reader and missing translation keys are reported after all
        // channels have been read.
        if (!string.IsNullOrEmpty(Story_Reader.doubledKeys))
        {
            UnityEngine.Debug.LogError("ALL DOUBLED KEYS: \n" + Story_Reader.doubledKeys);
        }

        if (!string.IsNullOrEmpty(GeneralTranslationHolder.I.allMissingKeys))
        {
            UnityEngine.Debug.LogError("ALL MISSING KEYS:" + GeneralTranslationHolder.I.allMissingKeys);
        }
        executionsToGo = 0;
    }

    private static void ClearStoriesToGo(List<FileManagement.TextfileHolder> stories)
    {
        if (stories == null)
        {
            allChannels.Clear();
            return;
        }

        foreach (var story in stories)
        {
            allChannels.Remove(story);
        }
    }

    private void DebugNode(Story_Node node)
    {
        UnityEngine.Debug.Log(node.blockName.ToUpper() + "/" + node.waitTime);

        foreach (var e in node.edges)
        {
            if (e.option != null) UnityEngine.Debug.Log(e.edgeIdentifier + SPACEDSLASH + e.option.text.GetText());

            foreach (var line in e.content.lines)
            {
                if (!string.IsNullOrEmpty(line.command))
                {
                    UnityEngine.Debug.Log(e.edgeIdentifier + SPACEDSLASH + line.command);
                }
            }
        }
    }
}
