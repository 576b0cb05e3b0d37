/*
 * Queue-like reading of a List: Dequeue takes the first element away, Peek reads one without
 * taking it. Both give the type's default when there is no such element.
 */
using System.Collections.Generic;

public static class ListExtensions
{
	public static T Dequeue<T>(this List<T> list)
	{
		if (list.Count == 0)
			return default(T);

		T first = list[0];
		list.RemoveAt(0);
		return first;
	}

	public static T Peek<T>(this List<T> list, int index = 0)
	{
		if (index < 0 || index >= list.Count)
			return default(T);

		return list[index];
	}
}
