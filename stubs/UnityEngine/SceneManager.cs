// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are builders the host registers by
// index and name; LoadScene takes effect at the start of the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
		static int? pending;

		public static void RegisterScene(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }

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
			// Only a registered name matches here; Unity also accepts a scene's path.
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
			EngineLoop.BuildScene(scenes[index].build);
		}
	}
}
