/*
 * Sets up an in-app purchase manager that logs its lifecycle events. Buy and Restore forward to
 * that manager.
 */
using UnityEngine;
using Ralrenix;

public class testpurchase : MonoBehaviour {
	private IAPManager manager;



	// Use this for initialization
	void Awake () {
		manager = new IAPManager (LOVEPurchases.loveSale);
		// The handlers only log, so failures and successes are visible in the console but change
		// no state.
		manager.OnInitialisationFailed += () => {Debug.Log ("init failed");};
		manager.OnPurchaseReady += () => {Debug.Log ("manager is ready for purchase");};
		manager.OnPurchaseSucceeded += () => {Debug.Log ("successfully purchased");};
		manager.OnPurchaseHasFailed += () => {Debug.Log ("purchasing failed");};


	}

	public void Buy(){
		manager.Buy (LOVEPurchases.loveSale);
	}

	public void Restore()
	{
		manager.RestorePurchases ();
		// SavePurchases removes itself when called, so each Restore call handles one restore
		// result.
		manager.OnPurchasesRestored += SavePurchases;
	}

	private void SavePurchases(bool success)
	{

		manager.OnPurchasesRestored -= SavePurchases;
		// A failed restore returns immediately; a successful one logs when the FULLSTORYPURCHASED
		// key is already present in PlayerPrefs.
		if(!success){
			return;
		}

		if (PlayerPrefs.HasKey ("FULLSTORYPURCHASED")) {
			
			Debug.Log ("the product: FULLSTORYPURCHASED has already been purchases");
			return;
		}



	}


}
