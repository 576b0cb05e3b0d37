// Stand-in for UnityEngine.WWW: there is no network here, so every request is done at once with an error.
using System.Collections.Generic;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		readonly string url;

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			error = "Cannot resolve destination host";
		}

		public string error { get; }
		public bool isDone { get { return true; } }
		public string text { get { return ""; } }
		public override bool keepWaiting { get { return !isDone; } }
		public override string ToString() { return "WWW " + url; }
	}
}
