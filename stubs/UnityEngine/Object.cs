// Stand-in for UnityEngine.Object: name, Destroy/DestroyImmediate, DontDestroyOnLoad,
// Instantiate (copies a hierarchy with its serialized fields) and the "destroyed compares == null" rule.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Unity's HideFlags is a flags enum with more members; only these two are defined here.
	/// </summary>
	public enum HideFlags { None = 0, HideInHierarchy = 1 }

	public class Object
	{
		static int nextId;
		int instanceId = ++nextId;
		string objName = "";
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }
		public HideFlags hideFlags { get; set; }

		internal void ResetIdentity() { instanceId = ++nextId; destroyed = false; }
		public override int GetHashCode() { return instanceId; }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && destroyed); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			EngineLoop.ScheduleDestroy(obj);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (IsNull(go)) return;
			// A child object marks its whole root here, whereas Unity logs a warning when
			// DontDestroyOnLoad is called on a non-root object.
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object { return (T)Cloner.Clone(original, parent, instantiateInWorldSpace); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false); }
	}
}
