/*
 * Sorts the edges leaving a node: the options a player may choose and the node's default edge.
 * An option whose command (its condition, e.g. "check hasitem x") resolves to skipLine is hidden;
 * the command is resolved as an edge command, so "copy <edge>" fills the option's messages. The
 * first edge without an option is the default edge. A null node has neither.
 */
using System.Collections.Generic;

public static class Game_NodeInterpreter
{
	public static List<Story_Edge> Interpret(Story_Node node, Game_Commands commandResolver, Game_Ambients ambients, int loopID, out Story_Edge defaultEdge)
	{
		List<Story_Edge> options = new List<Story_Edge>();
		defaultEdge = null;

		if (node == null)
			return options;

		foreach (Story_Edge edge in node.edges)
		{
			if (edge.option == null)
			{
				if (defaultEdge == null)
					defaultEdge = edge;
				continue;
			}

			if (commandResolver.Resolve(edge.option.command, edge, loopID) == Game_Commands.Reactions.skipLine)
				continue;

			options.Add(edge);
		}

		return options;
	}
}
