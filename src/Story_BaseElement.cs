/*
 * The columns a node row and an edge row share. Story_Reader fills them through
 * ParseSharedColumnsForLinesAndNodes: block, command and schischi lower-cased, the comment as
 * written, the wait in seconds.
 */
public abstract class Story_BaseElement
{
	public string blockName;
	public string command;
	public string schischi;
	public float waitTime;
	public string comment;
	public int docLine;

	public bool hasCommand { get { return !string.IsNullOrEmpty(command); } }
	public bool hasSchischi { get { return !string.IsNullOrEmpty(schischi); } }
}
