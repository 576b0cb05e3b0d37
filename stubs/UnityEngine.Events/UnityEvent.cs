// Stands in for UnityEngine.Events: the UnityAction delegate and UnityEvent (listeners called in
// the order they were added).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[System.Serializable]
	public class UnityEvent
	{
		// Instantiate copies the listeners (as Unity copies the calls wired in the inspector).
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray())
				call();
		}
	}
}
