// Stand-in for AndroidJavaClass/AndroidJavaObject: the Java side of a phone on which no other app is
// installed. It knows the few Java objects the game asks for (the current activity, its package
// manager, the list of installed packages holding only the game itself, a package's name); any
// other class, field or method throws, as a missing Java member would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaObject : IDisposable
	{
		readonly string className;
		readonly object value;

		internal AndroidJavaObject(string className, object value)
		{
			this.className = className;
			this.value = value;
		}

		public T Call<T>(string methodName, params object[] args)
		{
			object result = null;
			switch (className + "." + methodName)
			{
				case "android.app.Activity.getPackageManager":
					result = new AndroidJavaObject("android.content.pm.PackageManager", null);
					break;
				case "android.content.pm.PackageManager.getInstalledPackages":
					result = new AndroidJavaObject("java.util.List", new List<AndroidJavaObject>
					{
						new AndroidJavaObject("android.content.pm.PackageInfo", Application.identifier)
					});
					break;
				case "java.util.List.size":
					result = ((List<AndroidJavaObject>)value).Count;
					break;
				case "java.util.List.get":
					result = ((List<AndroidJavaObject>)value)[Convert.ToInt32(args[0])];
					break;
				default:
					throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
			}
			return (T)result;
		}

		public T Get<T>(string fieldName)
		{
			if (className == "android.content.pm.PackageInfo" && fieldName == "packageName") return (T)value;
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject("android.app.Activity", null);
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
		}

		// Releases the Java reference; the stand-in holds none.
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, null) { }
	}
}
