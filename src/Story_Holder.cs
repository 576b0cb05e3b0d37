/*
 * Holds one story graph's nodes and edges, indexed by identifier, plus a static registry of all
 * holders keyed by story identifier. Looking up a missing holder, node or edge logs an error,
 * calls onError with the story identifier (empty for holders) and the message, and returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Story_Holder : IResetable
{
    public string identifier { get { return metaInfo.identifier; } }
    public static Action<string, string> onError;

    private Story_MetaInfo metaInfo;
    private Dictionary<string, Story_Node> nodesByIdentifier = new Dictionary<string, Story_Node>();
    private Dictionary<string, Story_Edge> edgeByIdentifier = new Dictionary<string, Story_Edge>();

    private static Dictionary<string, Story_Holder> holderByIdentifier = new Dictionary<string, Story_Holder>();

    /// <summary>
    /// Registers itself at construction. Dictionary.Add throws while a holder with the same
    /// identifier is still registered, so Reset has to run before that story is built again.
    /// </summary>
    public Story_Holder(Story_MetaInfo metaInfo)
    {
        this.metaInfo = metaInfo;
        holderByIdentifier.Add(this.metaInfo.identifier, this);
    }

    public static Story_Holder GetHolder(string identifier)
    {
        if (!holderByIdentifier.ContainsKey(identifier))
        {
            Debug.LogError("Story Important: Requesting nonexisting Story-Holder " + identifier);
            if (onError != null)
                onError(string.Empty, "Story Important: Requesting nonexisting Story-Holder " + identifier);
            return null;
        }
        return holderByIdentifier[identifier];
    }

    /// <summary>
    /// Edges are indexed by their own identifier across all nodes of the story. A repeated node or
    /// edge identifier makes Dictionary.Add throw, after the earlier entries were already added.
    /// </summary>
    public void AddNewNode(Story_Node node)
    {
        nodesByIdentifier.Add(node.identifier, node);
        foreach (Story_Edge edge in node.edges)
        {
            edgeByIdentifier.Add(edge.edgeIdentifier, edge);
        }
    }

    /// <summary>
    /// The first node is the one with the identifier 0_0.
    /// </summary>
    public Story_Node GetFirstNode()
    {
        return GetNodeByIdentifier("0_0");
    }

    public Story_Node GetNodeByIdentifier(string identifier)
    {
        if (!nodesByIdentifier.ContainsKey(identifier))
        {
            Debug.LogError("Story Important: Requesting nonexisting node " + identifier);
            if (onError != null)
                onError(this.identifier, "Story Important: Requesting nonexisting node " + identifier);
            return null;
        }
        return nodesByIdentifier[identifier];
    }

    public Story_Edge GetEdgeByIdentifier(string identifier)
    {
        if (!edgeByIdentifier.ContainsKey(identifier))
        {
            Debug.LogError("Story Important: Requesting nonexisting edge " + identifier);
            if (onError != null)
                onError(this.identifier, "Story Important: Requesting nonexisting edge " + identifier);
            return null;
        }
        return edgeByIdentifier[identifier];
    }

    /// <summary>
    /// A missing edge is logged twice: once in GetEdgeByIdentifier and once here.
    /// </summary>
    public Story_Edge_Content GetEdgeContentByIdentifier(string identifier)
    {
        Story_Edge edge = GetEdgeByIdentifier(identifier);

        if (edge == null)
        {
            Debug.LogError("So no edge for " + identifier);
            if (onError != null)
                onError(this.identifier, "So no edge for " + identifier);
            return null;
        }
        return edge.content;
    }

    public string[] Debug_GetAllNodeIdentifiers()
    {
        List<string> identifiers = new List<string>();
        foreach (KeyValuePair < string, Story_Node> node in nodesByIdentifier)
        {
            identifiers.Add(node.Value.identifier);
        }
        return identifiers.ToArray();
    }

    public void SaveInitialState() { }
    /// <summary>
    /// Logs every registered identifier, then unregisters only this holder; its nodes and edges
    /// stay in place.
    /// </summary>
    public void Reset()
    {
        foreach (KeyValuePair<string, Story_Holder> pair in holderByIdentifier)
        {
            Debug.Log(pair.Key);
        }
        holderByIdentifier.Remove(metaInfo.identifier);
        Debug.Log("Removed: " + metaInfo.identifier);
    }
}
