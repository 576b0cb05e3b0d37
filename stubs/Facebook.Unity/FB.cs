// Stand-in for the Facebook SDK (Facebook.Unity): nothing is sent; init, app activation, a share
// and a login request are printed on standard output as one line each ("facebook share: <url>").
// The share and the login are not performed: their callbacks get a cancelled result.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
	}

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	class CancelledResult : IShareResult, ILoginResult
	{
		public string Error { get { return null; } }
		public bool Cancelled { get { return true; } }
		public string PostId { get { return null; } }
	}

	public class AccessToken
	{
		// Nobody is logged in, so there is no current token.
		public static AccessToken CurrentAccessToken { get; private set; }
		public string UserId { get; private set; }
		public IEnumerable<string> Permissions { get; private set; }
	}

	public static class Utilities
	{
		public static string ToCommaSeparateList(IEnumerable<string> list)
		{
			return list == null ? string.Empty : string.Join(",", list);
		}
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Console.WriteLine("facebook init");
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void ActivateApp()
		{
			Console.WriteLine("facebook activate app");
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Console.WriteLine("facebook share: " + contentURL);
			callback?.Invoke(new CancelledResult());
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Console.WriteLine("facebook login: " + Utilities.ToCommaSeparateList(permissions));
			callback?.Invoke(new CancelledResult());
		}
	}
}
