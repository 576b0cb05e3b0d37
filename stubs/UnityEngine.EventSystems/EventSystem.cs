// Stands in for UnityEngine.EventSystems.EventSystem and RaycastResult: the current event system
// (the first enabled one), its drag threshold, and RaycastAll, which stands in for the canvases'
// GraphicRaycasters: every active, enabled Graphic whose RectTransform's world rectangle (canvas
// world units = screen pixels) holds the position and which no enabled CanvasGroup above stops
// (blocksRaycasts off, up to a group with ignoreParentGroups), topmost (drawn last) first.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public static EventSystem current { get { return systems.Count > 0 ? systems[0] : null; } }

		[SerializeField] int m_DragThreshold = 10;

		public int pixelDragThreshold { get { return m_DragThreshold; } set { m_DragThreshold = value; } }

		void OnEnable() { systems.Add(this); }
		void OnDisable() { systems.Remove(this); }

		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			List<GameObject> hits = new List<GameObject>();
			foreach (GameObject root in EngineLoop.RootObjects)
				CollectHits(root.transform, eventData.position, hits);
			for (int i = hits.Count - 1; i >= 0; i--)
				raycastResults.Add(new RaycastResult { gameObject = hits[i] });
		}

		// Depth first in drawing order: parents before children, earlier siblings before later ones.
		static void CollectHits(Transform t, Vector2 point, List<GameObject> hits)
		{
			if (!t.gameObject.activeInHierarchy) return;

			Graphic graphic = t.GetComponent<Graphic>();
			RectTransform rt = t as RectTransform;
			if (graphic != null && graphic.isActiveAndEnabled && rt != null && Contains(rt, point)
				&& CanvasGroup.AllowedByGroups(t, g => g.blocksRaycasts))
				hits.Add(t.gameObject);

			for (int i = 0; i < t.childCount; i++)
				CollectHits(t.GetChild(i), point, hits);
		}

		static bool Contains(RectTransform rt, Vector2 point)
		{
			Vector3[] c = new Vector3[4];
			rt.GetWorldCorners(c);
			float xMin = Mathf.Min(c[0].x, c[2].x), xMax = Mathf.Max(c[0].x, c[2].x);
			float yMin = Mathf.Min(c[0].y, c[2].y), yMax = Mathf.Max(c[0].y, c[2].y);
			return point.x >= xMin && point.x <= xMax && point.y >= yMin && point.y <= yMax;
		}
	}
}
