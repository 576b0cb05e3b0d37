// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): scenes are builders the
// host registers by index and name; LoadScene takes effect at the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal Scene(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
		public int buildIndex { get; }
		public string name { get; }
		public bool IsValid() { return name != null; }
		public bool isLoaded { get { return name != null && SceneManager.GetActiveScene().buildIndex == buildIndex; } }
		public static bool operator ==(Scene a, Scene b) { return a.buildIndex == b.buildIndex && a.name == b.name; }
		public static bool operator !=(Scene a, Scene b) { return !(a == b); }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return buildIndex; }
	}

	public static class SceneManager
	{
		static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		static Scene active = new Scene(-1, null);
		static int? pending;

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static void RegisterScene(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }

		public static int sceneCountInBuildSettings { get { return scenes.Count; } }
		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(int sceneBuildIndex)
		{
			if (!scenes.ContainsKey(sceneBuildIndex))
			{
				Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pending = sceneBuildIndex;
		}
		public static void LoadScene(string sceneName)
		{
			foreach (var kv in scenes)
				if (kv.Value.name == sceneName) { pending = kv.Key; return; }
			Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
		}

		internal static void RunPendingLoad()
		{
			if (pending == null) return;
			int index = pending.Value;
			pending = null;
			EngineLoop.UnloadSceneObjects();
			active = new Scene(index, scenes[index].name);
			Time.levelLoadTime = Time.time;
			EngineLoop.BuildScene(scenes[index].build);
			sceneLoaded?.Invoke(active, LoadSceneMode.Single);
		}
	}
}
