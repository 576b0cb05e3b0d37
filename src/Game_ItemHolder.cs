/*
 * The items the player holds, each with a count. Every item read from the items files is a
 * general item; start items are held once from the start. I is the game's holder; the tree
 * analyzer works on its own holder and takes snapshots to give each branch the same items.
 */
using System.Collections.Generic;

public class Game_ItemHolder
{
	private static Dictionary<string, Story_Item> generalItems = new Dictionary<string, Story_Item>();

	public static readonly Game_ItemHolder I = new Game_ItemHolder();

	private Dictionary<string, int> countByItem = new Dictionary<string, int>();
	private List<Dictionary<string, int>> snapshots = new List<Dictionary<string, int>>();

	public Game_ItemHolder()
	{
		AddStartItems();
	}

	/// <summary>
	/// Registers an item of the items files. A start item is given to the game's holder unless it
	/// already holds it (the files are read again after a restart).
	/// </summary>
	public static void AddGeneralItem(Story_Item item)
	{
		generalItems[item.identifier] = item;

		if (item.isStartItem && !I.CheckForItem(item.identifier))
			I.AddItem(item.identifier, 1);
	}

	public int GetItemCount(string item)
	{
		int count;
		countByItem.TryGetValue(item, out count);
		return count;
	}

	public bool CheckForItem(string item)
	{
		return GetItemCount(item) > 0;
	}

	public void AddItem(string item, int count)
	{
		countByItem[item] = GetItemCount(item) + count;
	}

	/// <summary>
	/// Never goes below 0: removing 999 removes all.
	/// </summary>
	public void RemoveItem(string item, int count)
	{
		int left = GetItemCount(item) - count;
		if (left > 0)
			countByItem[item] = left;
		else
			countByItem.Remove(item);
	}

	/// <summary>
	/// Back to the start items only.
	/// </summary>
	public void Reset()
	{
		countByItem.Clear();
		AddStartItems();
	}

	private void AddStartItems()
	{
		foreach (Story_Item item in generalItems.Values)
		{
			if (item.isStartItem)
				AddItem(item.identifier, 1);
		}
	}

	#region Snapshots
	public int SnapshotItems()
	{
		snapshots.Add(new Dictionary<string, int>(countByItem));
		return snapshots.Count - 1;
	}

	public void LoadSnapshot(int id)
	{
		countByItem = new Dictionary<string, int>(snapshots[id]);
	}

	public void ClearSnapshots()
	{
		snapshots.Clear();
	}
	#endregion
}
