/*
 * Purchase button that waits for the IAP controller to initialise, then shows the full-story
 * price. It removes itself once the full story is owned, unless alwaysActive is set, and checks
 * again after each successful purchase or restore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Ralrenix;
using BriraTro;

public class testpurchasebutton : MonoBehaviour {


    [SerializeField]
    Text priceLabel;

    [SerializeField]
    private bool alwaysActive;

    IEnumerator Start () {
        yield return new WaitUntil(() => WonderSingleton<IAPController>.I.IsInitialized());

        // Destroy is deferred to the end of the frame, so even if this check removes the button,
        // the subscription below is still made and OnDestroy then removes it.
        CheckIfIsPurchased();

        UpdatePriceLabel();

        WonderSingleton<IAPController>.I.OnPurchaseOrRestoreSucceeded += CheckIfIsPurchased;
    }

    void OnDestroy()
    {
        WonderSingleton<IAPController>.I.OnPurchaseOrRestoreSucceeded -= CheckIfIsPurchased;
    }

    void CheckIfIsPurchased()
    {
        if (alwaysActive)
        {
            return;
        }

        if (WonderSingleton<IAPController>.I.IsFullStoryPurchased())
        {
            Destroy(gameObject);
        }
    }

    public void UpdatePriceLabel()
    {
        if (priceLabel != null)
        {
            priceLabel.text = WonderSingleton<IAPController>.I.GetFullStoryPrice();
        }
    }
}
