// Stand-in for UnityEngine.Resources: objects the host registers under a path (sprites, prefabs, sounds),
// else text files under <Application.dataPath>/Resources/ loaded as TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly List<(string path, Object obj)> registered = new List<(string, Object)>();
		static readonly Dictionary<string, TextAsset> loadedFiles = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

		static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }
		static string Norm(string path) { return (path ?? "").Replace('\\', '/').Trim('/'); }

		public static void Register(string path, Object obj) { registered.Add((Norm(path), obj)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		static Object Load(string path, Type systemTypeInstance)
		{
			path = Norm(path);
			foreach (var (p, obj) in registered)
				if (string.Equals(p, path, StringComparison.OrdinalIgnoreCase) && !Object.IsNull(obj) && systemTypeInstance.IsInstanceOfType(obj)) return obj;
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) return null;
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string fileName = Path.GetFileName(path);
			// Any file of that name comes back as a TextAsset of its raw bytes whatever its
			// extension, so an image or sound file loads as text here. Unity imports those files
			// as their own asset types and gives a TextAsset only for text or .bytes files.
			foreach (string file in Sorted(Directory.GetFiles(dir)))
				if (string.Equals(Path.GetFileNameWithoutExtension(file), fileName, StringComparison.OrdinalIgnoreCase) && !file.EndsWith(".meta"))
					return FileAsset(file);
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object o in LoadAll(path, typeof(T))) result.Add((T)o);
			return result.ToArray();
		}
		static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			path = Norm(path);
			List<Object> result = new List<Object>();
			string prefix = path.Length == 0 ? "" : path + "/";
			foreach (var (p, obj) in registered)
				if ((string.Equals(p, path, StringComparison.OrdinalIgnoreCase) || p.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
					&& !Object.IsNull(obj) && systemTypeInstance.IsInstanceOfType(obj))
					result.Add(obj);
			string dir = Path.Combine(Root, path);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
				foreach (string file in Sorted(Directory.GetFiles(dir, "*", SearchOption.AllDirectories)))
					if (!file.EndsWith(".meta")) result.Add(FileAsset(file));
			return result.ToArray();
		}

		static string[] Sorted(string[] files) { Array.Sort(files, StringComparer.Ordinal); return files; }

		static TextAsset FileAsset(string file)
		{
			if (!loadedFiles.TryGetValue(file, out TextAsset asset))
			{
				asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
				loadedFiles[file] = asset;
			}
			return asset;
		}
	}
}
