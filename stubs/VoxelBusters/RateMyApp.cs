// Stand-in for the native plugin's utility and its rate-my-app dialog: asking for a review prints
// the dialog on standard output as one line ("dialog: ...") and keeps it in OpenDialogs until the
// rate button is pressed (OnPressingRateMyApp), which opens the store page through Application.OpenURL.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class Utility
	{
		readonly RateMyApp rateMyApp = new RateMyApp();

		public RateMyApp RateMyApp { get { return rateMyApp; } }
	}

	public class RateMyApp
	{
		public class Settings
		{
			public string Title { get; set; }
			public string Message { get; set; }
			public string RateItButtonText { get; set; }
			public string RemindMeLaterButtonText { get; set; }
			public string DontAskButtonText { get; set; }
		}

		readonly Settings settings = new Settings { Title = "Rate this app", Message = "", RateItButtonText = "Rate it", RemindMeLaterButtonText = "Remind me later", DontAskButtonText = "Don't ask" };
		readonly List<string> openDialogs = new List<string>();
		string[] buttonNames;

		public Settings RateMyAppSettings { get { return settings; } }

		// The dialogs on screen, one line each.
		public IReadOnlyList<string> OpenDialogs { get { return openDialogs; } }

		public void SetButtonNames(string[] buttons)
		{
			buttonNames = buttons;
		}

		public void AskForReview()
		{
			string[] buttons = buttonNames ?? new[] { settings.RateItButtonText, settings.RemindMeLaterButtonText, settings.DontAskButtonText };
			string dialog = settings.Title + " | " + settings.Message + " | [" + string.Join("] [", buttons) + "]";
			openDialogs.Clear();
			openDialogs.Add(dialog);
			Console.WriteLine("dialog: " + dialog);
		}

		public void OnPressingRateMyApp()
		{
			openDialogs.Clear();
			Application.OpenURL("market://details?id=" + Application.identifier);
		}
	}
}
