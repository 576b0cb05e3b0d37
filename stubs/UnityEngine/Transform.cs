// Stand-in for UnityEngine.Transform: parent/children hierarchy with sibling order, paths,
// local and world position/rotation/scale.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform parentInternal;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		internal Transform() { }

		// Moves hierarchy and local values over from the Transform this one replaces.
		internal void TakeOver(Transform old)
		{
			parentInternal = old.parentInternal;
			if (parentInternal != null) parentInternal.children[parentInternal.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform c in children) c.parentInternal = this;
			old.children.Clear();
			localPosition = old.localPosition;
			localRot = old.localRot;
			localScl = old.localScl;
		}

		public Transform parent
		{
			get { return parentInternal; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this) return;
			for (Transform t = p; t != null; t = t.parentInternal) if (t == this) return;
			Vector3 wp = position; Quaternion wr = rotation; Vector3 ws = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentInternal != null) parentInternal.children.Remove(this);
			parentInternal = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p != null ? p.lossyScale : Vector3.one;
				localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			bool nowActive = gameObject.activeInHierarchy;
			if (wasActive != nowActive) EngineLoop.ActiveChanged(gameObject, nowActive);
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root
		{
			get { Transform t = this; while (t.parentInternal != null) t = t.parentInternal; return t; }
		}
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An out-of-range index throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws a UnityException for a child out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		public int GetSiblingIndex() { return parentInternal == null ? EngineLoop.RootIndex(gameObject) : parentInternal.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place here, while Unity's SetSiblingIndex also reorders root
			// objects within the scene.
			if (parentInternal == null) return;
			List<Transform> l = parentInternal.children;
			l.Remove(this);
			if (index < 0) index = 0;
			if (index > l.Count) index = l.Count;
			l.Insert(index, this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public virtual Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		public Vector3 position
		{
			get { return parentInternal == null ? localPosition : parentInternal.TransformPoint(localPosition); }
			set { localPosition = parentInternal == null ? value : parentInternal.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentInternal == null ? localRot : parentInternal.rotation * localRot; }
			set { localRot = parentInternal == null ? value : Quaternion.Inverse(parentInternal.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			get { return parentInternal == null ? localScl : Vector3.Scale(parentInternal.lossyScale, localScl); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}


		public void Rotate(float xAngle, float yAngle, float zAngle) { localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle); }
	}
}
