// Stand-in for UnityEngine.GameObject: a named object holding a Transform and a list of components,
// with its own active flag; activation drives Awake/OnEnable/OnDisable of its MonoBehaviours.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool dontDestroyOnLoad;
		Transform ownTransform;

		public GameObject(string name) : this(name, null) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = false;
			if (components != null) foreach (Type t in components) if (t == typeof(RectTransform)) rect = true;
			Transform tr = rect ? new RectTransform() : new Transform();
			Attach(tr);
			ownTransform = tr;
			EngineLoop.Register(this);
			if (components != null)
				foreach (Type t in components)
					if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = ownTransform; t != null; t = t.parentInternal)
					if (!t.gameObject.activeSelfFlag) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value || destroyed) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (was != now) EngineLoop.ActiveChanged(this, now);
		}

		void Attach(Component c)
		{
			c.ownerObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (destroyed) return null;
			if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
			{
				if (componentType == typeof(RectTransform) && !(ownTransform is RectTransform))
				{
					RectTransform rt = new RectTransform();
					rt.TakeOver(ownTransform);
					components[components.IndexOf(ownTransform)] = rt;
					rt.ownerObject = this;
					ownTransform.destroyed = true;
					ownTransform = rt;
					return rt;
				}
				return null;
			}
			// DisallowMultipleComponent is not checked here, so a second copy of such a script is
			// added; Unity refuses it and returns null.
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = NewComponent(componentType);
			Attach(c);
			if (activeInHierarchy) EngineLoop.Activate(c);
			return c;
		}

		// A new component: its parameterless constructor, or (as Unity does for scripts without one)
		// an object made without a constructor.
		internal static Component NewComponent(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null) return (Component)ctor.Invoke(null);
			Component c = (Component)RuntimeHelpers.GetUninitializedObject(type);
			c.ResetIdentity();
			if (c is Behaviour b) b.SetEnabledSilently(true);
			return c;
		}

		// Used by Instantiate: the copy's transform replaces the default one.
		internal void SetTransform(Transform tr)
		{
			components[components.IndexOf(ownTransform)] = tr;
			tr.ownerObject = this;
			ownTransform.destroyed = true;
			ownTransform = tr;
		}
		internal void AttachSilently(Component c) { Attach(c); }
		internal void RemoveComponent(Component c) { components.Remove(c); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(this, false, false, true).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> l = Collect<T>(this, true, false, includeInactive);
			return l.Count > 0 ? l[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(this, true, false, includeInactive).ToArray(); }

		public T GetComponentInParent<T>()
		{
			List<T> l = Collect<T>(this, false, true, false);
			return l.Count > 0 ? l[0] : default(T);
		}

		static List<T> Collect<T>(GameObject start, bool children, bool parents, bool includeInactive)
		{
			List<T> result = new List<T>();
			if (start.destroyed) return result;
			if (parents)
			{
				for (Transform t = start.ownTransform; t != null; t = t.parentInternal)
					if (includeInactive || t.gameObject.activeInHierarchy) AddOwn(t.gameObject, result);
			}
			else if (children) Walk(start, result, includeInactive);
			else AddOwn(start, result);
			return result;
		}
		static void Walk<T>(GameObject go, List<T> result, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			AddOwn(go, result);
			foreach (Transform child in go.ownTransform.children.ToArray())
				Walk(child.gameObject, result, includeInactive);
		}
		static void AddOwn<T>(GameObject go, List<T> result)
		{
			foreach (Component c in go.components)
				if (!c.destroyed && c is T t) result.Add(t);
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject root in EngineLoop.RootObjects)
				{
					if (root.name != first || !root.activeInHierarchy) continue;
					if (slash < 0) return root;
					Transform t = root.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in EngineLoop.AllObjects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}
}
