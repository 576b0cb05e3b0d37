// Stand-in for UnityEngine.Application, Screen and SystemInfo on a phone with no network: paths are
// set by the host, OpenURL prints, Quit asks the host to stop, the language comes from LANG.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		static string persistentPath, cachePath, dataFolder;

		public static string persistentDataPath
		{
			// Unlike Unity, where this path is read-only and chosen by the platform, the host may
			// set it here; otherwise it falls back to a folder under the system temp path, which
			// is created on every read.
			get { return Ensure(ref persistentPath, Path.Combine(Path.GetTempPath(), "unity-persistent-data")); }
			set { persistentPath = value; }
		}
		public static string temporaryCachePath
		{
			get { return Ensure(ref cachePath, Path.Combine(Path.GetTempPath(), "unity-cache")); }
			set { cachePath = value; }
		}
		public static string dataPath
		{
			get { return dataFolder ?? AppContext.BaseDirectory; }
			set { dataFolder = value; }
		}
		static string Ensure(ref string path, string fallback)
		{
			if (path == null) path = fallback;
			Directory.CreateDirectory(path);
			return path;
		}

		public static bool isEditor { get { return false; } }
		public static string identifier { get; set; } = "com.example.game";
		public static string productName { get; set; } = "Game";
		/// <summary>
		/// Always NotReachable here, whatever the host's network; Unity reports the device's actual
		/// connection.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		/// <summary>
		/// Only prints the URL, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Console.Out.WriteLine("open url: " + url); }
		/// <summary>
		/// Only sets a flag for the host's loop to stop on; Unity shuts the player down.
		/// </summary>
		public static void Quit() { EngineLoop.QuitRequested = true; }

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				if (lang == "" || lang == "C" || lang.StartsWith("C.") || lang == "POSIX") return SystemLanguage.English;
				string code = lang.Split('.', '@')[0];
				string[] parts = code.Split('_', '-');
				switch (parts[0].ToLowerInvariant())
				{
					case "af": return SystemLanguage.Afrikaans;
					case "ar": return SystemLanguage.Arabic;
					case "eu": return SystemLanguage.Basque;
					case "be": return SystemLanguage.Belarusian;
					case "bg": return SystemLanguage.Bulgarian;
					case "ca": return SystemLanguage.Catalan;
					case "zh":
						string region = parts.Length > 1 ? parts[1].ToUpperInvariant() : "";
						return region == "TW" || region == "HK" || region == "MO" ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
					case "cs": return SystemLanguage.Czech;
					case "da": return SystemLanguage.Danish;
					case "nl": return SystemLanguage.Dutch;
					case "en": return SystemLanguage.English;
					case "et": return SystemLanguage.Estonian;
					case "fo": return SystemLanguage.Faroese;
					case "fi": return SystemLanguage.Finnish;
					case "fr": return SystemLanguage.French;
					case "de": return SystemLanguage.German;
					case "el": return SystemLanguage.Greek;
					case "he": return SystemLanguage.Hebrew;
					case "hu": return SystemLanguage.Hungarian;
					case "is": return SystemLanguage.Icelandic;
					case "id": return SystemLanguage.Indonesian;
					case "it": return SystemLanguage.Italian;
					case "ja": return SystemLanguage.Japanese;
					case "ko": return SystemLanguage.Korean;
					case "lv": return SystemLanguage.Latvian;
					case "lt": return SystemLanguage.Lithuanian;
					case "nb": case "nn": case "no": return SystemLanguage.Norwegian;
					case "pl": return SystemLanguage.Polish;
					case "pt": return SystemLanguage.Portuguese;
					case "ro": return SystemLanguage.Romanian;
					case "ru": return SystemLanguage.Russian;
					case "sh": case "sr": case "hr": return SystemLanguage.SerboCroatian;
					case "sk": return SystemLanguage.Slovak;
					case "sl": return SystemLanguage.Slovenian;
					case "es": return SystemLanguage.Spanish;
					case "sv": return SystemLanguage.Swedish;
					case "th": return SystemLanguage.Thai;
					case "tr": return SystemLanguage.Turkish;
					case "uk": return SystemLanguage.Ukrainian;
					case "vi": return SystemLanguage.Vietnamese;
					default: return SystemLanguage.Unknown;
				}
			}
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1080;
		public static int height { get; set; } = 1920;
	}

	public static class SystemInfo
	{
		static string deviceId;

		// A stable id for this machine and user.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					deviceId = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return deviceId;
			}
		}
	}
}
