/*
 * One row of an items file: the item's identifier, a note, and whether the player holds it from
 * the start.
 */
public class Story_Item
{
	public string identifier;
	public string note;
	public bool isStartItem;
}
