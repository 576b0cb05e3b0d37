// Stand-in for UnityEngine.RectTransform: anchors, pivot, size and anchored position, with the rect,
// offsets and local position worked out from the parent's rect as the UI layout does.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{

		Vector2 anchorMinV = new Vector2(0.5f, 0.5f), anchorMaxV = new Vector2(0.5f, 0.5f);
		Vector2 pivotV = new Vector2(0.5f, 0.5f);
		Vector2 sizeDeltaV = new Vector2(100f, 100f);
		Vector3 anchoredPos3;

		public Vector2 anchorMin { get { return anchorMinV; } set { anchorMinV = value; } }
		public Vector2 anchorMax { get { return anchorMaxV; } set { anchorMaxV = value; } }
		public Vector2 pivot { get { return pivotV; } set { pivotV = value; } }
		public Vector2 sizeDelta { get { return sizeDeltaV; } set { sizeDeltaV = value; } }
		public Vector2 anchoredPosition
		{
			get { return anchoredPos3; }
			set { anchoredPos3 = new Vector3(value.x, value.y, anchoredPos3.z); }
		}
		public Vector3 anchoredPosition3D { get { return anchoredPos3; } set { anchoredPos3 = value; } }

		Rect ParentRect { get { return parentInternal is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); } }

		public Rect rect
		{
			get
			{
				Vector2 size = Vector2.Scale(ParentRect.size, anchorMaxV - anchorMinV) + sizeDeltaV;
				return new Rect(-pivotV.x * size.x, -pivotV.y * size.y, size.x, size.y);
			}
		}

		Vector2 AnchorReference
		{
			get
			{
				Rect pr = ParentRect;
				Vector2 a = new Vector2(Mathf.Lerp(anchorMinV.x, anchorMaxV.x, pivotV.x), Mathf.Lerp(anchorMinV.y, anchorMaxV.y, pivotV.y));
				return pr.min + Vector2.Scale(pr.size, a);
			}
		}

		public override Vector3 localPosition
		{
			get { Vector2 r = AnchorReference; return new Vector3(r.x + anchoredPos3.x, r.y + anchoredPos3.y, anchoredPos3.z); }
			set { Vector2 r = AnchorReference; anchoredPos3 = new Vector3(value.x - r.x, value.y - r.y, value.z); }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDeltaV, pivotV); }
			set
			{
				Vector2 d = value - offsetMin;
				sizeDeltaV -= d;
				anchoredPosition += Vector2.Scale(d, Vector2.one - pivotV);
			}
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDeltaV, Vector2.one - pivotV); }
			set
			{
				Vector2 d = value - offsetMax;
				sizeDeltaV += d;
				anchoredPosition += Vector2.Scale(d, pivotV);
			}
		}

		/// <summary>
		/// Here a null array, or one with fewer than four slots, throws an exception. Unity instead
		/// logs an error and returns without filling the array.
		/// </summary>
		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			Rect r = rect;
			fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
			fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
			fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
			fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
		}

		internal void CopyRectFrom(RectTransform o)
		{
			anchorMinV = o.anchorMinV; anchorMaxV = o.anchorMaxV; pivotV = o.pivotV;
			sizeDeltaV = o.sizeDeltaV; anchoredPos3 = o.anchoredPos3;
		}
	}
}
