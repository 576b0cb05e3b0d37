// Stands in for UnityEngine.CanvasGroup: group alpha and whether the objects below it can be
// clicked (interactable) or hit by raycasts (blocksRaycasts); ignoreParentGroups stops the walk up.
using System;

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] bool m_BlocksRaycasts = true;
		[SerializeField] bool m_IgnoreParentGroups;

		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
		public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
		public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { m_IgnoreParentGroups = value; } }

		// Walks from t up to the root as Unity does: an enabled group failing the test stops it,
		// a group with ignoreParentGroups ends the walk.
		internal static bool AllowedByGroups(Transform t, Func<CanvasGroup, bool> test)
		{
			for (; t != null; t = t.parent)
			{
				bool stop = false;
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!test(g)) return false;
					if (g.ignoreParentGroups) stop = true;
				}
				if (stop) break;
			}
			return true;
		}
	}
}
