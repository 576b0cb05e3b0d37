/*
 * Walks every branch of a story from an entry point and builds a tree: Node entries for nodes and
 * LineHolder entries for the edges leaving them, counting ends along the way. Commands run against
 * a fresh Game_ItemHolder. Before each node or edge, AnalyzeNode and AnalyzeEdge take an item
 * snapshot and load it back on their normal return path, so sibling branches see the same item
 * state. The two methods recurse into each other through shared fields such as reaction, nextEdges,
 * newEdge and nextNode, which every call overwrites; each value is therefore read right after it
 * is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class Story_TreeAnalyzer
{
	Game_Commands commands;
	Story_Holder story;
	Game_ItemHolder itemHolder;


	int ends;


	Story_Node nextNode;
	Story_Edge newEdge;

	Game_Commands.Reactions reaction;
	List<Story_Edge> nextEdges;

	/// <summary>
	/// With startWithEdge, entryPoint names an edge. Otherwise it names a node, or the first node
	/// when entryPoint is empty. If interpreting the start node yields an edge directly, the tree
	/// starts at that edge. Otherwise a LineHolder with a null edge wraps the analyzed start node.
	/// </summary>
	public LineHolder Analyze(Story_Holder story, string entryPoint = "", bool startWithEdge = false)
	{
		itemHolder = new Game_ItemHolder();
		ends = 0;

		commands = new Game_Commands(itemHolder, story, null, true);
		this.story = story;

		LineHolder treeStart = null;

		if (startWithEdge)
		{
			treeStart = AnalyzeEdge(story.GetEdgeByIdentifier(entryPoint));
		}
		else
		{
			Story_Node start = null;
			if (entryPoint == string.Empty)
			{
				start = story.GetFirstNode();
			}
			else
			{
				start = story.GetNodeByIdentifier(entryPoint);
			}

			Story_Edge newEdge = null;
			Game_NodeInterpreter.Interpret(start, commands, null, -1, out newEdge);
			if (newEdge != null)
			{
				treeStart = AnalyzeEdge(newEdge);
			}
			else
			{
				treeStart = new LineHolder(null);
				treeStart.nextNode = AnalyzeNode(start);
			}
		}

		itemHolder.ClearSnapshots();

		Debug.Log("NUMBER OF STORYS: " + ends);

		return treeStart;
	}

	Node AnalyzeNode(Story_Node storyNode)
	{
		int snapShotId = itemHolder.SnapshotItems();

		Node node = new Node(storyNode);

		reaction = commands.Resolve(storyNode.command, storyNode, -1);

		// A downtime reaction is turned into breakLoop, so it counts as an end and the node comes
		// back as null, leaving the parent without a subtree for it.
		if (reaction == Game_Commands.Reactions.downtime)
		{
			node.downtime = true;
			reaction = Game_Commands.Reactions.breakLoop;
		}
		else
		{
			node.downtime = false;
		}

		if (reaction == Game_Commands.Reactions.breakLoop)
		{
			ends++;
			return null;
		}

		nextEdges = Game_NodeInterpreter.Interpret(storyNode, commands, null, -1, out newEdge);


		if (node.downtime && newEdge != null)
		{
			node.lineHolder.Add(AnalyzeEdge(newEdge));
			return node;
		}

		// Each branch is analyzed in turn. Every AnalyzeEdge call loads its own snapshot back, so
		// the next branch starts from the same item state.
		foreach (Story_Edge e in nextEdges)
		{
			node.lineHolder.Add(AnalyzeEdge(e));
		}

		itemHolder.LoadSnapshot(snapShotId);

		return node;
	}

	LineHolder AnalyzeEdge(Story_Edge edge)
	{
		int snapShotId = itemHolder.SnapshotItems();

		LineHolder holder = new LineHolder(edge);

		// Follows edges that pass straight through nodes. For each edge it resolves the target
		// node's command and stops on downtime. It stops when interpreting that node offers
		// choices (nextEdges non-empty), and then hands the node to AnalyzeNode. An edge without
		// content leads to no node. If a node leads back to the same edge or to a node already passed
		// on this run, this is logged as an infinite loop and the holder is returned at once.
		nextNode = null;
		List<Story_Node> passed = new List<Story_Node>();
		while (edge != null && edge.content != null)
		{
			nextNode = story.GetNodeByIdentifier(edge.nextNodeIdentifier);

			reaction = commands.Resolve(nextNode.command, nextNode, -1);

			if (reaction == Game_Commands.Reactions.downtime)
			{
				break;
			}

			nextEdges = Game_NodeInterpreter.Interpret(nextNode, commands, null, -1, out newEdge);

			if (edge == newEdge || passed.Contains(nextNode))
			{
				Debug.Log("There is an infinite loop in the story at " + edge.edgeIdentifier);
				itemHolder.LoadSnapshot(snapShotId);
				return holder;
			}
			passed.Add(nextNode);
			
			edge = newEdge;
			if (nextEdges.Count > 0)
				break;
		}

		if (nextNode != null)
		{
			holder.nextNode = AnalyzeNode(nextNode);
		}

		itemHolder.LoadSnapshot(snapShotId);

		return holder;
	}

	public class Node
	{
		public bool downtime;
		public Story_Node node;

		public List<LineHolder> lineHolder = new List<LineHolder>();

		public Node(Story_Node node)
		{
			this.node = node;
		}
	}

	public class LineHolder
	{
		public Story_Edge edge;
		public List<Line> lines = new List<Line>();
		public Node nextNode;

		public LineHolder(Story_Edge edge)
		{
			this.edge = edge;
		}
	}

	public class Line
	{
		public Story_Line line;

		public Line(Story_Line line)
		{
			this.line = line;
		}
	}
}
