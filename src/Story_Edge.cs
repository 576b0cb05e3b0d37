/*
 * All rows of one edge block "e<from>.<to>[.<n>]". Story_Reader attaches the edge to node <from>;
 * the edge leads to node <to> (the second dot-segment without a leading 'v'); a third segment only
 * keeps block names unique; without a second segment the edge leads nowhere. Line 0 is the option
 * (the decision button's text, its command the condition that shows it); lines 1.. are the
 * messages. An edge without line 0 is its node's default edge.
 */
public class Story_Edge
{
	public string edgeIdentifier;
	public string nextNodeIdentifier;
	public Story_Line option;
	public Story_Edge_Content content = new Story_Edge_Content();

	public Story_Edge(string blockName)
	{
		edgeIdentifier = blockName;

		string[] segments = blockName.Split('.');
		nextNodeIdentifier = string.Empty;
		if (segments.Length > 1)
		{
			nextNodeIdentifier = segments[1];
			if (nextNodeIdentifier.Length > 0 && nextNodeIdentifier[0] == 'v')
				nextNodeIdentifier = nextNodeIdentifier.Substring(1);
		}
	}

	public void AddLine(Story_Line line)
	{
		if (line.blockLine == 0)
			option = line;
		else
			content.lines.Add(line);
	}
}
