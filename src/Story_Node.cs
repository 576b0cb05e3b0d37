/*
 * A node of a channel: its identifier is the block name without the leading 'v' ("v0_0" gives
 * "0_0"). session holds the marker Story_Reader writes onto the node read before a session header
 * ("session N"). The edges leaving the node are attached in the order their blocks first appeared.
 */
using System.Collections.Generic;

public class Story_Node : Story_BaseElement
{
	private const string SESSION = "session ";

	public string identifier;
	public Text_Localized text;
	public string session;
	public List<Story_Edge> edges = new List<Story_Edge>();

	/// <summary>
	/// Seconds for a timed decision, set by the node command "quicktimedecisions N". 0 means no timer.
	/// </summary>
	public float decisionTime;

	/// <summary>
	/// N of a "session N" marker, -1 for a node without one.
	/// </summary>
	public int SessionNumber
	{
		get
		{
			int number;
			if (session != null && session.StartsWith(SESSION) && int.TryParse(session.Substring(SESSION.Length), out number))
				return number;
			return -1;
		}
	}
}
