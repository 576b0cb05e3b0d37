// Stand-in for UnityEngine.MonoBehaviour: script components whose messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy, ...) are found by reflection, also on non-public methods
// of base classes; and the coroutine calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableNotified;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (destroyed || ownerObject == null || !ownerObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			EngineLoop.AddCoroutine(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in EngineLoop.CoroutinesOf(this))
				if (c.root == routine) c.Stop();
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.Stop();
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in EngineLoop.CoroutinesOf(this)) c.Stop();
		}
	}

	// Finds and calls message methods by name (any visibility, base classes too), cached per type.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		// The most derived method of that name taking `parameters` arguments (-1: none or one).
		internal static MethodInfo Find(Type type, string name, int parameters = -1)
		{
			if (cache.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
			MethodInfo result = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && result == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && (parameters < 0 ? n <= 1 : n == parameters) && !m.ContainsGenericParameters) { result = m; break; }
				}
			cache[(type, name, parameters)] = result;
			return result;
		}

		internal static object Call(MonoBehaviour target, MethodInfo m, object arg)
		{
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { arg };
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target); }
			catch (Exception e) { Debug.LogException(e, target); }
			return null;
		}

		// Calls the message if the type has it; returns whether it had one.
		internal static bool Send(MonoBehaviour target, string name, object arg = null, int parameters = -1)
		{
			MethodInfo m = Find(target.GetType(), name, parameters);
			if (m == null) return false;
			object r = Call(target, m, arg);
			if (r is IEnumerator e && name == "Start") target.StartCoroutine(e);
			return true;
		}
	}
}
