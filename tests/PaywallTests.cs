using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// Jobs 16 and 17: the options' purchase button and the paywall node with the story not bought,
// through the player.
public class PaywallTests
{
	[Fact]
	public void PurchaseButtonAndPaywallShowThePriceAndStayAfterAnUnpaidBuy()
	{
		string data = PlayerRun.NewDataFolder();
		// Quick mode (options) skips the downtime; the timed decision is left to run out.
		string output = PlayerRun.Run(data,
			"wait 19\nclick Knob\nwait 30\nclick Accept connection\n" +
			"wait 1\nclick OptionsButton\nwait 1\nscreen\nclick Quick mode\nwait 1\nclick OptionsButton\n" +
			"wait 8\nclick Hide in the cellar.\nwait 8\nclick Go through the park.\nwait 36\n" +
			"click Go to the bunker.\nwait 4\nscreen\nclick BuyButton\nwait 3\nscreen\n");
		var screens = PlayerRun.Screens(output);

		Assert.Equal(3, screens.Count);
		Assert.Contains("[DEBUG Buy the full story $2.99] Buy the full story $2.99", screens[0]);
		// The loading screen covers everything while it is up: the paywall seen after the buy means it is gone.
		foreach (string screen in screens.Skip(1))
		{
			Assert.Contains("[DecisionButton(Clone)] Go to the bunker. <chosen>", screen);
			Assert.Contains("Buy the full story to find out what happens to Hanna.", screen);
			Assert.Contains("[BuyButton] Buy", screen);
			Assert.Contains("[RestoreButton] Restore purchase", screen);
			Assert.Contains("$2.99", screen);
		}
	}

	[Fact]
	public void OptionsBuyRefusedGivesTheGameBackAfterTheStoreDialog()
	{
		string output = PlayerRun.Run(PlayerRun.NewDataFolder(), PlayerRun.FirstStart +
			"click OptionsButton\nwait 1\nclick Buy the full story $2.99\nwait 1\nscreen\n" +
			"wait 3\nclick OptionsButton\nwait 1\nclick Run to the river.\nwait 2\nscreen\nquit\n");
		var screens = PlayerRun.Screens(output);

		Assert.Contains("Loading...", screens[0]);
		Assert.Contains("[DecisionButton(Clone)] Run to the river. <chosen>", screens[1]);
		Assert.DoesNotContain("Loading...", screens[1]);
	}
}

// Job 16 with the story bought, in-process: only test code may make the billing stand-in answer paid.
[Collection("StoryRules")]
public class PaywallRuleTests
{
	[Fact]
	public void BoughtStoryShowsNoPaywall()
	{
		UnityPurchasing.TestMode_Paid = true;
		var store = new GameObject("IAPController");
		var root = new GameObject("Paywall");
		try
		{
			store.AddComponent<IAPController>();
			// The store answers its initialization on a later frame.
			for (int frame = 0; frame < 3; frame++) EngineLoop.Tick(0.02f);
			root.SetActive(false);
			var panel = new GameObject("Panel").AddComponent<CanvasGroup>();
			panel.transform.SetParent(root.transform, false);
			PaywallManager paywall = root.AddComponent<PaywallManager>();
			InProcess.Set(paywall, "panel", panel);
			root.SetActive(true);

			Assert.True(IAPController.I.IsFullStoryPurchased());
			Assert.False(PaywallManager.I.Show(false));
			Assert.False(PaywallManager.I.Visible);
			Assert.False(panel.gameObject.activeSelf);
		}
		finally
		{
			// Later tests in this process meet an unpaid store and no singletons of this test.
			Object.DestroyImmediate(root);
			Object.DestroyImmediate(store);
			UnityPurchasing.TestMode_Paid = false;
		}
	}
}
