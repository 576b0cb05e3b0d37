/*
 * Parses a story export into story nodes with their reply lines. The first line only supplies the
 * story identifier. Every later row is classified by its first two fields as a node row, an edge
 * row, a session header, an empty row or an error. Node rows become Story_Node objects keyed by
 * identifier. Edge rows become Story_Line objects, which are grouped into one Story_Edge per block
 * name, and each group is attached to the node its block name points to. Problems go to
 * onReadingError and the offending row or edge is dropped.
 */
using System;
using System.IO;
using System.Globalization;
using UnityEngine;
using System.Collections.Generic;

public class Story_Reader
{
	/// <summary>
	/// Receives every reading problem as a text message. With no handler attached, problems pass
	/// silently and reading goes on.
	/// </summary>
	public static Action<string> onReadingError;


	/// <summary>
	/// Column layout of a node row. Entry i is paired with the i-th field cut from the row, so
	/// reordering entries changes which field each value is read from. The trailing comments show
	/// sample cell values.
	/// </summary>
	ColumnTypes[] nodeColumnOrder = new ColumnTypes[]
	{
		ColumnTypes.empty, //"Gczc66HBkTT6s0HMXIK4",
		ColumnTypes.block, //vStart_1",
		ColumnTypes.empty, //"",
		ColumnTypes.wait, //"0",
		ColumnTypes.empty, //"",
		ColumnTypes.empty, //"",
		ColumnTypes.command, //"BREAK ",
		ColumnTypes.schischi //"USERICON/Fried_Hanna_start ",
	};

	/// <summary>
	/// Column layout of an edge row, read the same way. It adds a line number within the block, a
	/// translation key, a text column and a comment column.
	/// </summary>
	ColumnTypes[] edgeColumnOrder = new ColumnTypes[]
	{
		ColumnTypes.empty, //"LWBDC52ixt5jCITwG6Jd",
		ColumnTypes.block, //"vStart_1.2",
		ColumnTypes.lineNumberInBlock, //"2",
		ColumnTypes.wait, //"",
		ColumnTypes.key, //"a_1_1",
		ColumnTypes.text, //"Fass uns zusammen.",
		ColumnTypes.command, //"",
		ColumnTypes.schischi, //"",
		ColumnTypes.comment //""
	};


	/// <summary>
	/// Works in four passes: sort rows into node and edge lists, build nodes, group lines into
	/// edges, then attach edges to nodes. The returned list follows the dictionary's enumeration
	/// order, not row order.
	/// </summary>
	public List<Story_Node> ReadStoryFromData(string text, out Story_MetaInfo metaInfo)
	{
		Dictionary<string, Story_Node> nodes = new Dictionary<string, Story_Node>();
		List<string> nodeRows = new List<string>();
		List<string> edgeRows = new List<string>();

		StringReader reader = new StringReader(text);
		string storyName = reader.ReadLine();
		metaInfo = new Story_MetaInfo();
		metaInfo.identifier = Story_StringReadingHelper.CutOffSubstring(ref storyName);

		using (StringReader rowReader = reader)
		{
			string row;
			// Each header row is turned into a marker row "session N" counting from 2, because
			// nodes read before the first header count as "session 1". The first header becomes
			// "session 2".
			int sessionIndex = 2;
			do
			{
				row = reader.ReadLine();
				// In a do-while, continue jumps to the loop condition, so a null row ends reading
				// and a blank row just moves on.
				if (row == null)
				{
					continue;
				}
				else if (row.Equals(string.Empty))
				{
					continue;
				}

				switch (AnalyzeRowType(row))
				{
					case RowTypes.header:
						nodeRows.Add("session " + sessionIndex++);
						break;
					case RowTypes.empty:
						break;
					case RowTypes.node:
						nodeRows.Add(row);
						break;
					case RowTypes.edge:
						edgeRows.Add(row);
						break;
					case RowTypes.error:
						if (onReadingError != null)
						{
							onReadingError("Story Reader: Could not read rowtype of a row: \n" + row);
						}

						break;
					default:
						if (onReadingError != null)
						{
							onReadingError("Story Reader: Rowtype not yet defined!");
						}

						break;
				}
			} while (row != null);
		}

		// Holds the last node read. A marker row is not stored as a node: it writes its label onto
		// the node read just before it and is skipped. The very first row read gets "session 1".
		Story_Node node = null;
		foreach (string rowNode in nodeRows)
		{
			Story_Node newNode = CreateNodeFromRow(rowNode);

			if (node == null)
			{
				newNode.session = "session 1";
			}
			else
			{
				if (rowNode.StartsWith("session"))
				{
					node.session = rowNode;
					continue;
				}
			}

			node = newNode;

			// Nodes without an identifier are reported and left out of the result.
			if (string.IsNullOrEmpty(node.identifier))
			{
				if (onReadingError != null)
				{
					onReadingError("Story Reader: A node does not have an identifier!");
				}

				continue;
			}

			// On a duplicate identifier the first node keeps the key and the later one is dropped.
			if (nodes.ContainsKey(node.identifier))
			{
				if (onReadingError != null)
				{
					onReadingError("Story Reader: A node identifier is assigned twice: " + node.identifier);
				}

				continue;
			}

			nodes.Add(node.identifier, node);
		}

		Story_Line line;
		Dictionary<string, Story_Edge> edges = new Dictionary<string, Story_Edge>();
		foreach (string rowEdge in edgeRows)
		{
			line = CreateLineFromRow(rowEdge);

			// Lines sharing a block name go into one Story_Edge in the order their rows appeared.
			string blockName = line.blockName;
			if (!edges.ContainsKey(blockName))
				edges.Add(blockName, new Story_Edge(blockName));

			edges[blockName].AddLine(line);
		}

		foreach (KeyValuePair<string, Story_Edge> edgePair in edges)
		{
			// The node key is the block name up to its first dot, minus a leading 'e'. Block names
			// are already lower case, so "ea_3.1" gives "a_3", the identifier of a node whose
			// block is "va_3", and "mc_2.1" gives "mc_2".
			string key = edgePair.Key.Split('.')[0];
			key.ToLower();
			if (key[0] == 'e')
				key = key.Substring(1);

			// An edge whose node is missing is reported and discarded.
			if (!nodes.ContainsKey(key))
			{
				if (onReadingError != null)
				{
					onReadingError("Story Reader: No Node found for identifier " + key);
				}
			}
			else
			{
				nodes[key].edges.Add(edgePair.Value);
			}
		}

		List<Story_Node> storyBlocks = new List<Story_Node>();
		foreach (KeyValuePair<string, Story_Node> kvp in nodes)
		{
			storyBlocks.Add(kvp.Value);
		}

		return storyBlocks;

	}

	/// <summary>
	/// Looks only at the first two fields. A "#" in the first field means header, and an empty
	/// second field means an empty row. Otherwise the lower-cased second field decides: a leading
	/// 'v' or "break" means node, a leading 'e' means edge, "mc" with a dot means edge and without
	/// one means node, "session" means header, anything else is an error. The checks run in this
	/// order.
	/// </summary>
	static RowTypes AnalyzeRowType(string row)
	{
		string curString = string.Empty;

		//[0]"Gczc66HBkTT6s0HMXIK4",
		curString = Story_StringReadingHelper.CutOffSubstring(ref row);
		if (curString == "#")
		{
			return RowTypes.header;
		}

		//[1]"vStart_1",
		curString = Story_StringReadingHelper.CutOffSubstring(ref row);
		if (string.IsNullOrEmpty(curString))
		{
			return RowTypes.empty;
		}

		curString = curString.ToLower();


		if (curString[0] == 'v')
		{
			return RowTypes.node;
		}

		if (curString.StartsWith("break"))
		{
			return RowTypes.node;
		}

		if (curString[0] == 'e')
		{
			return RowTypes.edge;
		}

		if (curString.StartsWith("mc"))
		{
			if (curString.Contains("."))
				return RowTypes.edge;

			return RowTypes.node;
		}

		if (curString.StartsWith("session"))
		{
			return RowTypes.header;
		}

		return RowTypes.error;
	}

	public static List<string> allKeys = new List<string>();
	public static string doubledKeys = string.Empty;

	/// <summary>
	/// Cuts one field per entry of nodeColumnOrder. Empty fields are skipped, with a report unless
	/// the column may be empty. The identifier is the lower-cased block name without a leading 'v':
	/// "vStart_1" becomes "start_1". Names such as "break_x" or "mc_2" are kept whole.
	/// </summary>
	Story_Node CreateNodeFromRow(string row)
	{
		string fullRow = row;
		Story_Node node = new Story_Node();

		string curString = row;
		string originalString = string.Empty;
		for (int i = 0; i < nodeColumnOrder.Length; i++)
		{
			originalString = Story_StringReadingHelper.CutOffSubstring(ref curString);

			//translate node text
			if (nodeColumnOrder[i] == ColumnTypes.block)
			{
				// Translation uses the raw field with its original case and runs before the
				// emptiness check, so text is looked up even for an empty block field.
				node.text = GeneralTranslationHolder.I.GetText(originalString);
			}

			if (string.IsNullOrEmpty(originalString))
			{
				if (!(CheckIfColumnIsOkayToBeEmpty(nodeColumnOrder[i])))
				{
					if (onReadingError != null)
					{
						onReadingError("Story Reader: Continued because of empty string when reading " + nodeColumnOrder[i] + " for Row: \n" + fullRow);
					}
				}

				continue;
			}

			if (ParseSharedColumnsForLinesAndNodes(node, nodeColumnOrder[i], originalString))
			{
				continue;
			}

			// Every column type in the node layout is consumed by the shared parser, so this
			// default only fires if the layout gains a type that parser does not handle.
			switch (nodeColumnOrder[i])
			{
				default:
					if (onReadingError != null)
					{
						onReadingError("Story Reader: No Case defined for Column Type " + nodeColumnOrder[i]);
					}

					break;
			}
		}

		string identifier = node.blockName;
		if (identifier != null && identifier.ToLower()[0] == 'v')
			identifier = identifier.Substring(1);

		node.identifier = identifier;

		return node;
	}

	/// <summary>
	/// Same cutting loop over edgeColumnOrder. The key column sets both the line identifier and its
	/// translated text. The text column's own value is never used.
	/// </summary>
	Story_Line CreateLineFromRow(string row)
	{
		string fullRow = row;

		Story_Line line = new Story_Line();

		string originalString = string.Empty;
		for (int i = 0; i < edgeColumnOrder.Length; i++)
		{
			originalString = Story_StringReadingHelper.CutOffSubstring(ref row);

			if (string.IsNullOrEmpty(originalString))
			{
				if (!(CheckIfColumnIsOkayToBeEmpty(edgeColumnOrder[i])))
				{
					// An empty text column is accepted without a report, even though
					// CheckIfColumnIsOkayToBeEmpty does not list it.
					if (edgeColumnOrder[i] == ColumnTypes.text)
					{
						continue;
					}

					if (onReadingError != null)
					{
						onReadingError("Story Reader: Continued because of empty string when reading " + edgeColumnOrder[i] + " for Row: \n" + fullRow);
					}
				}
				continue;
			}

			if (ParseSharedColumnsForLinesAndNodes(line, edgeColumnOrder[i], originalString))
			{
				continue;
			}

			switch (edgeColumnOrder[i])
			{
				case ColumnTypes.lineNumberInBlock:
					{
						// An unparsable number leaves blockLine at 0.
						int.TryParse(originalString, out line.blockLine);
						break;
					}
				case ColumnTypes.key:
					{
						line.identifier = originalString;

						line.text = GeneralTranslationHolder.I.GetText(line.identifier);
						break;
					}
				default:
					if (onReadingError != null)
					{
						onReadingError("Story Reader: No Case defined for Column Type " + edgeColumnOrder[i].ToString());
					}

					break;
			}
		}

		return line;
	}

	/// <summary>
	/// Returns true when it consumed the column. Returning false sends the caller to its own
	/// switch. Block, command and schischi values are lower-cased, and the comment keeps its case.
	/// wordCount breaks out and returns false, so callers report it as undefined.
	/// </summary>
	bool ParseSharedColumnsForLinesAndNodes(Story_BaseElement element, ColumnTypes type, string subString)
	{
		switch (type)
		{
			case ColumnTypes.block:
				{
					element.blockName = subString.ToLower();
					return true;
				}

			case ColumnTypes.command:
				{
					element.command = subString.ToLower();
					return true;
				}

			case ColumnTypes.schischi:
				{
					element.schischi = subString.ToLower();
					return true;
				}

			case ColumnTypes.wait:
				{
					// A decimal comma is turned into a dot so "1,5" parses as 1.5 under the
					// invariant culture. On failure waitTime becomes 0.
					subString = subString.Replace(',', '.');
					float.TryParse(subString, NumberStyles.Float, CultureInfo.InvariantCulture, out element.waitTime);
					return true;
				}
			case ColumnTypes.comment:
				{
					element.comment = subString;
					return true;
				}

			case ColumnTypes.lineNumber:
				{
					int.TryParse(subString, out element.docLine);
					return true;
				}

			case ColumnTypes.text:
				{
					return true;
				}

			case ColumnTypes.wordCount:
				{
					break;
				}
			case ColumnTypes.empty:
				{
					//Column Emptyness is already tested before. Should not reach this.
					return true;
				}
		}

		return false;
	}

	/// <summary>
	/// Columns not listed here (block, key, lineNumberInBlock, text, lineNumber, wordCount) are
	/// reported when empty, except the edge text column, which CreateLineFromRow exempts.
	/// </summary>
	bool CheckIfColumnIsOkayToBeEmpty(ColumnTypes column)
	{
		return column == ColumnTypes.empty || column == ColumnTypes.command || column == ColumnTypes.wait || column == ColumnTypes.comment || column == ColumnTypes.schischi;
	}

	enum ColumnTypes
	{
		lineNumber, //"Gczc66HBkTT6s0HMXIK4",
		block, //vStart_1",
		lineNumberInBlock, //"2",
		wait, //"0"
		key, //"a_1_1",
		command, //"BREAK ",
		text, //"Fass uns zusammen.",
		comment, //""
		wordCount,
		schischi, //"USERICON/Fried_Hanna_start ",
		empty //""
	}

	enum RowTypes
	{
		header,
		node,
		edge,
		empty,
		error
	}
}
