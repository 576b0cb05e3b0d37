// Host side of the UnityEngine stand-in (no Unity counterpart): the registry of live objects and the
// frame loop the player drives (Time, scene loads, Start, Update, coroutines, LateUpdate, Destroy).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();

		public static bool QuitRequested { get; internal set; }

		// While a scene builder runs, Awake/OnEnable wait until it has returned (as Unity reads the
		// whole scene, serialized fields included, before the first Awake).
		static bool deferActivation;
		internal static void BuildScene(Action build)
		{
			deferActivation = true;
			try { build(); }
			catch (Exception e) { Debug.LogException(e); }
			finally { deferActivation = false; }
			foreach (GameObject root in new List<GameObject>(RootObjects)) ActivateTree(root);
		}

		public static IEnumerable<GameObject> RootObjects
		{
			get
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parentInternal == null) yield return go;
			}
		}
		internal static IEnumerable<GameObject> AllObjects { get { return objects.ToArray(); } }
		internal static int RootIndex(GameObject go)
		{
			int i = 0;
			foreach (GameObject r in RootObjects) { if (r == go) return i; i++; }
			return -1;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		// ---- lifecycle ----

		// Awake (once) and OnEnable for a component on an object that is active in the hierarchy.
		internal static void Activate(Component c)
		{
			if (deferActivation || !(c is MonoBehaviour mb) || mb.destroyed) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				behaviours.Add(mb);
				Messages.Send(mb, "Awake", null, 0);
			}
			if (mb.enabled && !mb.enableNotified && !mb.destroyed && mb.gameObject.activeInHierarchy)
			{
				mb.enableNotified = true;
				Messages.Send(mb, "OnEnable", null, 0);
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			StopCoroutinesOf(mb);
			if (!mb.enableNotified) return;
			mb.enableNotified = false;
			Messages.Send(mb, "OnDisable", null, 0);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (nowActive) ActivateTree(go);
			else DeactivateTree(go);
		}
		static void ActivateTree(GameObject go)
		{
			if (deferActivation || go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Activate(c);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) ActivateTree(child.gameObject);
		}
		static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Deactivate(mb);
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
		}

		internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
		{
			if (enabled) Activate(mb);
			else if (mb.enableNotified)
			{
				mb.enableNotified = false;
				Messages.Send(mb, "OnDisable", null, 0);
			}
		}

		// ---- coroutines ----

		internal static void AddCoroutine(Coroutine c) { coroutines.Add(c); }
		internal static List<Coroutine> CoroutinesOf(MonoBehaviour mb)
		{
			List<Coroutine> l = new List<Coroutine>();
			foreach (Coroutine c in coroutines) if (c.owner == mb && !c.done) l.Add(c);
			return l;
		}
		static void StopCoroutinesOf(MonoBehaviour mb)
		{
			foreach (Coroutine c in CoroutinesOf(mb)) c.Stop();
		}
		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.Ready()) c.Step();
			coroutines.RemoveAll(c => c.done);
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj) { pendingDestroy.Add(obj); }

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy) DeactivateTree(go);
				DestroyTree(go);
				Transform p = go.transform.parentInternal;
				if (p != null) p.children.Remove(go.transform);
			}
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					Deactivate(mb);
					if (mb.awoken) Messages.Send(mb, "OnDestroy", null, 0);
					behaviours.Remove(mb);
				}
				c.ownerObject?.RemoveComponent(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray())
			{
				if (c is MonoBehaviour mb)
				{
					StopCoroutinesOf(mb);
					if (mb.awoken) Messages.Send(mb, "OnDestroy", null, 0);
					behaviours.Remove(mb);
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		static void RunPendingDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object obj = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(obj);
			}
		}

		// ---- frame ----

		public static void Tick(float deltaTime)
		{
			Time.Advance(deltaTime);
			Input.BeginFrame();
			SceneManager.RunPendingLoad();

			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
					mb.started = true;
					any = true;
					Messages.Send(mb, "Start", null, 0);
				}
			}

			// Tick itself sends no FixedUpdate or OnGUI, unlike Unity, which also calls these on
			// enabled scripts.
			CallAll("Update");
			RunCoroutines();
			CallAll("LateUpdate");
			RunPendingDestroys();
			Input.EndFrame();
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Messages.Send(mb, message, null, 0);
		}

		public static void SendApplicationPause(bool paused) { SendToAll("OnApplicationPause", paused, 1); }
		public static void SendApplicationQuit() { SendToAll("OnApplicationQuit", null, 0); }
		static void SendToAll(string message, object arg, int parameters)
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken && go.activeInHierarchy) Messages.Send(mb, message, arg, parameters);
		}

		// Scene change: destroys every root not kept by DontDestroyOnLoad.
		internal static void UnloadSceneObjects()
		{
			foreach (GameObject root in new List<GameObject>(RootObjects))
				if (!root.dontDestroyOnLoad) DestroyNow(root);
		}
	}
}
