// Stand-in for UnityEngine.Debug: the console is standard error.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string level, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(level == null ? text : level + ": " + text);
		}

		public static void Log(object message) { Write(null, message); }
		/// <summary>
		/// The context argument is ignored here; Unity uses it to link the log entry to that
		/// object.
		/// </summary>
		public static void Log(object message, Object context) { Write(null, message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogWarning(object message, Object context) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
		public static void LogError(object message, Object context) { Write("Error", message); }
		public static void LogException(Exception exception) { Write("Exception", exception); }
		public static void LogException(Exception exception, Object context) { Write("Exception", exception); }
	}
}
