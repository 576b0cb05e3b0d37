/*
 * The messages of an edge (lines 1.. of its block) in row order. "copy" commands share one
 * content between edges.
 */
using System.Collections.Generic;

public class Story_Edge_Content
{
	public List<Story_Line> lines = new List<Story_Line>();
}
