/*
 * Builds the settings menu at startup by instantiating toggle and button prefabs under a shared
 * parent and wiring each one to a sound, music, quick mode, language, rating, purchase or store
 * action. Each toggle reads its starting state from a getter, which is kept in a dictionary so the
 * toggle can be resynced later. Every toggle change is also sent on to the watch communication
 * manager. The language buttons sit in a separate special option panel that another button opens.
 * The purchase button is inserted later, at a fixed position, once the purchase controller is
 * ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using BriraTro;

public class Debug_Options : MonoBehaviour
{
	/// <summary>
	/// Keys looked up in the general translation holder to get each entry's label.
	/// </summary>
	private const string Settings_Sound = "Settings_Sound";
	private const string Settings_Music = "Settings_Music";
	private const string Settings_Quick = "Settings_Quick";
	private const string Settings_Wait = "Settings_Wait";
	private const string Settings_Language = "Settings_Language";
	private const string Settings_Rate = "Settings_Rate";
	private const string Settings_RestorePurchase = "Settings_RestorePurchase";
	private const string Settings_Purchase = "Settings_Purchase";
	private const string Settings_MoreApps = "Settings_MoreApps";
	private const string Settings_Team = "Settings_Team";

	/// <summary>
	/// Prefixed to each supported language name to form its label key, so language s reads its
	/// label from "Language_" + s.
	/// </summary>
	private const string LanguageIdentifier = "Language_";

	[SerializeField]
	private GameObject togglePrefab = null;
	[SerializeField]
	private GameObject buttonPrefab = null;

	[SerializeField]
	private RectTransform debugObjParent = null;
	private Dictionary<GUI_ToggleButton, Action<bool>> actionByToggle = new Dictionary<GUI_ToggleButton, Action<bool>>();

	private Data_SpecialOptions addItemOption = null, jumpToSnapshot = null, selectLanguage = null;

	private void Start()
	{
		// Method groups bound to the current sound manager instance; the getter supplies both the
		// toggle's initial state and its resynced state.
		Action<bool> soundAction = WonderSingleton<Sound_Manager>.I.ToggleSound;
		Func<bool> soundWantedState = WonderSingleton<Sound_Manager>.I.SoundEnabled;
		AddDebugToggle (localizedToggleName: GeneralTranslationHolder.I.GetText(Settings_Sound), action: soundAction, wantedState: soundWantedState);

		Action<bool> musicAction = WonderSingleton<Sound_BGLoopManager>.I.ToggleMusic;
		Func<bool> musicWantedState = WonderSingleton<Sound_BGLoopManager>.I.MusicEnabled;
		AddDebugToggle(localizedToggleName: GeneralTranslationHolder.I.GetText(Settings_Music), action: musicAction, wantedState: musicWantedState);

		// Quick mode only sets the autoSkipDowntime flag on the debug settings, and its getter
		// reads the same flag back.
		Action<bool> skipAction = (bool enabled) => { 
			Debug_Settings.I.autoSkipDowntime = enabled;
		};
		Func<bool> skipWantedState = () =>  {
			return Debug_Settings.I.autoSkipDowntime;
		};
		AddDebugToggle(localizedToggleName: GeneralTranslationHolder.I.GetText(Settings_Quick), action: skipAction, wantedState: skipWantedState);

		// Creates the panel that holds one button per supported language; each button switches the
		// language and then closes the panel.
		selectLanguage = WonderSingleton<Data_Options>.I.AddSpecialOption();
		foreach (string s in Supported_Languages.GetAllLanguageNames()) {
			// Copied so that each closure holds its own language name instead of sharing the loop
			// variable.
			string sCopy = s;
			AddDebugButton(GeneralTranslationHolder.I.GetText(LanguageIdentifier + s), () => { LanguageManager.I.ChangeLanguage(sCopy); selectLanguage.Click_Back(); }, selectLanguage.contentHolder);
		}
		AddDebugButton(GeneralTranslationHolder.I.GetText(Settings_Language), () => WonderSingleton<Data_Options>.I.ActivateSpecialOption(selectLanguage));


		AddDebugButton(GeneralTranslationHolder.I.GetText(Settings_Rate), RateApp.RateNow);

		// Index 5 places the purchase button right after the five entries added above (sound,
		// music, quick, language, rate) and before the store link, even when it is added later.
		TryAddingPurchaseButtons(5);

		AddDebugButton(GeneralTranslationHolder.I.GetText(Settings_MoreApps), () => { Debug.Log("Opening page: " + (Application.isEditor ? "EDITOR: " : string.Empty) + "https://play.google.com/store/apps/details?id=com.example.game"); Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game"); });
	}

	/// <summary>
	/// Does nothing when the full story is already owned; otherwise adds the button now if the
	/// controller is initialized, or waits for its ready event.
	/// </summary>
	private void TryAddingPurchaseButtons(int startIndex) {
		if (WonderSingleton<IAPController>.I.IsFullStoryPurchased()) {
			return;
		}

		if (WonderSingleton<IAPController>.I.IsInitialized()) {
			AddPurchaseButtons(startIndex);
		}
		else {
			WonderSingleton<IAPController>.I.OnPurchaseReady += () => {
				AddPurchaseButtons(startIndex);
			};
		}
	}

	private void AddPurchaseButtons(int startIndex) {
		// Declared first so the handler below can refer to itself and unsubscribe.
		Action purchaseSucceeded = null;
		// The label is the purchase text followed by a space and the price; a click starts the
		// purchase and shows the loading screen.
		GameObject purchaseButton = AddDebugButton(GeneralTranslationHolder.I.GetText(Settings_Purchase, " " + WonderSingleton<IAPController>.I.GetFullStoryPrice()), () => {
			WonderSingleton<IAPController>.I.BuyFullStory();
			WonderSingleton<GUI_LoadingScreen>.I.ShowFor(0.0f);
		}, startIndex);
		// On a purchase or restore, hides the button and removes this handler so that it runs only
		// once.
		purchaseSucceeded = () => {
			purchaseButton.SetActive(false);
			WonderSingleton<IAPController>.I.OnPurchaseOrRestoreSucceeded -= purchaseSucceeded;
		};
		WonderSingleton<IAPController>.I.OnPurchaseOrRestoreSucceeded += purchaseSucceeded;
	}

	/// <summary>
	/// Maps each created toggle to the getter of the real state it shows.
	/// </summary>
	private Dictionary<GUI_ToggleButton, Func<bool>> wantedToggleStateByToggle = new Dictionary<GUI_ToggleButton, Func<bool>>();
	/// <summary>
	/// Sets each toggle from its getter so that the toggles match state changed elsewhere.
	/// </summary>
	private void UpdateToggles() {
		foreach (KeyValuePair<GUI_ToggleButton, Func<bool>> keyValue in wantedToggleStateByToggle) {
			keyValue.Key.isOn = keyValue.Value.Invoke ();
		}
	}
	/// <summary>
	/// Instantiates the toggle prefab, starts it in the getter's current state and parents it under
	/// debugObjParent unless another parent is given.
	/// </summary>
	private void AddDebugToggle(Text_Localized localizedToggleName, Action<bool> action, Func<bool> wantedState, Transform specialParent = null) {
		GameObject toggleObj = GameObject.Instantiate (togglePrefab);
		toggleObj.name = "DEBUG " + localizedToggleName.GetText();
		GUI_ToggleButton toggle = toggleObj.GetComponent<GUI_ToggleButton>();
		toggle.Init (localizedToggleName, wantedState.Invoke ());
		// On every change the new value goes to the action, then the option setup is sent to the
		// watch communication manager.
		toggle.onValueChanged = (GUI_ToggleButton result) => { action(result.isOn); WonderSingleton<WatchCommunicationManager>.I.SendNewOptionSetup(); };
		wantedToggleStateByToggle.Add (toggle, wantedState);


		if (specialParent == null) {
			toggleObj.transform.SetParent(debugObjParent, false);
		}
		else {
			toggleObj.transform.SetParent(specialParent, false);
		}
	}

	/// <summary>
	/// Instantiates the button prefab with a localized label, its effect and the menu sound, then
	/// returns it so callers can reposition or hide it.
	/// </summary>
	private GameObject AddDebugButton(Text_Container localizedButtonName, UnityAction buttonEffect, Transform specialParent = null) {
		GameObject buttonObj = GameObject.Instantiate (buttonPrefab);
		buttonObj.name = "DEBUG " + localizedButtonName.GetText();
		ButtonText buttonText = buttonObj.GetComponent<ButtonText> ();
		buttonText.SetLocalizedText(localizedButtonName);
		buttonText.SetClick(buttonEffect);
		buttonText.SetClick(() => { WonderSingleton<Sound_Manager>.I.PlaySound (Beeps.fx_settingsMenu, true, false, string.Empty); });
		if (specialParent == null) {
			buttonObj.transform.SetParent(debugObjParent, false);
		}
		else {
			buttonObj.transform.SetParent(specialParent, false);
		}
		return buttonObj;
	}
	/// <summary>
	/// Same as the overload above, then moves the button to siblingIndex among its parent's
	/// children.
	/// </summary>
	private GameObject AddDebugButton(Text_Container localizedButtonName, UnityAction buttonEffect, int siblingIndex, Transform specialParent = null) {
		GameObject result = AddDebugButton(localizedButtonName, buttonEffect, specialParent);
		result.transform.SetSiblingIndex(siblingIndex);
		return result;
	}

	/// <summary>
	/// Runs the action stored for this toggle with its new on state; a toggle with no stored action
	/// is ignored.
	/// </summary>
	public void OnToggleClick(GUI_ToggleButton toggle) {
		if (actionByToggle.ContainsKey (toggle)) {
			actionByToggle [toggle].Invoke (toggle.isOn);
		}
	}
}
