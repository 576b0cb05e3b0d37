using UnityEngine;
using System.Runtime.InteropServices;

public static class WatchConnectionBridge
{
	public enum TextTypes
	{
		story,
		items,
		locaIdentifier,
	};

	#if UNITY_IPHONE

	//ios  keywords
	[DllImport ("__Internal")]
	private static extern void _StartSession ();
	
	[DllImport ("__Internal")]
	private static extern void _SendMessageToWatch ( string identifier, string content );

	[DllImport ("__Internal")]
	private static extern void _SendStoryComponentString ( string storyString, int type );

	[DllImport ("__Internal")]
	private static extern void _SendLanguageComponentString ( string language, string ident );

	[DllImport ("__Internal")]
	private static extern void _SentAllStoryData ();

	[DllImport ("__Internal")]
	private static extern void _StartNewNotificationStack ( string savegame );

	[DllImport ("__Internal")]
	private static extern void _RequestSavegame ();

	[DllImport ("__Internal")]
	private static extern void _SyncOptions ( string options );
    


	public static void StartSession ()
	{
	}
	
	public static void SendMessageToWatch (string identifier, string content)
	{
	}

	public static void SendStoryComponentString (string text, WatchConnectionBridge.TextTypes textType)
	{
	}

	public static void SendLanguageComponentString (string language, string identifier)
	{
	}

	public static void SentAllStoryData ()
	{
	}

	public static void StartNewNotificationStack (string savegame)
	{
	}

	public static void RequestSavegame ()
	{
	}

	public static void SyncOptionsToPushNotifSystem (string options)
	{
	}

	#else

	public static void StartSession ()
	{
	}
	
	public static void SendMessageToWatch (string identifier, string content)
	{
	}

	public static void SendStoryComponentString (string text, WatchConnectionBridge.TextTypes textType)
	{
		Debug.Log ("sending text to device...");
	}

	public static void SendLanguageComponentString (string language, string identifier)
	{
		Debug.Log ("sending language to device...");
	}

	public static void SentAllStoryData ()
	{
		Debug.Log ("sending story data of the game to device...");
	}

	public static void StartNewNotificationStack (string savegame)
	{
		Debug.Log ("sending notifcation stack to device...");
	}

	public static void RequestSavegame ()
	{
		Debug.Log ("sending savegame request to device...");
	}

	public static void SyncOptionsToPushNotifSystem (string options)
	{
		Debug.Log ("forwarding options to push notification system of device...");
	}

	#endif
}
