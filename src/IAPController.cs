using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;


/// <summary>
/// Wraps a Ralrenix.IAPManager for the single product LOVEPurchases.loveSale, logging each manager
/// callback and re-raising it as its own event. OnAnyPurchaseOrRestoreResult then fires once per
/// outcome: after a success, a purchase failure, an initialisation failure, or a restore that
/// reports false.
/// </summary>
public class IAPController : WonderSingleton<IAPController>
{
   
    Ralrenix.IAPManager manager;

    /// <summary>
    /// Each event starts with an empty handler, so invoking it never meets null.
    /// </summary>
    public event Action OnPurchaseOrRestoreSucceeded = () => { };
    public event Action OnAnyPurchaseOrRestoreResult = () => { };

    public event Action OnPurchaseFailed = () => { };
    public event Action OnInitialisationFailed = () => { };
    public event Action OnPurchaseReady = () => { };

    public Ralrenix.IAPManager Manager { get { return this.manager; } }

    protected override void AwakeSingleton()
    {
        
        // Returns before creating the manager, leaving it null for this object.
        if (selfDestructed) return;
        
        manager = new Ralrenix.IAPManager(LOVEPurchases.loveSale);
        
        manager.OnInitialisationFailed += delegate { Debug.Log("initialisation failed"); OnInitialisationFailed(); };
        manager.OnPurchaseReady += delegate { Debug.Log("manager initialised and ready for purchase"); OnPurchaseReady(); };

        manager.OnPurchaseSucceeded += delegate { Debug.Log("successfully purchased"); OnPurchaseOrRestoreSucceeded(); };
        // A false restore result is handled by the separate handler below, which raises only
        // OnAnyPurchaseOrRestoreResult.
        manager.OnPurchasesRestored += (bool result) => { if (!result) return; Debug.Log("successfully restored"); OnPurchaseOrRestoreSucceeded(); };

        manager.OnPurchaseHasFailed += delegate { Debug.Log("purchasing failed"); OnPurchaseFailed(); };
        
        
        // Chaining here means a success also reaches listeners of the combined event, without a
        // second call from the manager handlers.
        this.OnPurchaseOrRestoreSucceeded += () => { this.OnAnyPurchaseOrRestoreResult(); };
        this.OnPurchaseFailed += () => { this.OnAnyPurchaseOrRestoreResult(); };
        this.OnInitialisationFailed += () => { this.OnAnyPurchaseOrRestoreResult(); };

        manager.OnPurchasesRestored += (bool r) => { if (!r) this.OnAnyPurchaseOrRestoreResult(); };


        this.OnAnyPurchaseOrRestoreResult += () => { Debug.Log("On Any Purchase or Restore triggered"); };
    }

    public bool IsFullStoryPurchased()
    {
        return manager.IsPurchased(LOVEPurchases.loveSale);
    }

    public void BuyFullStory()
    {
        manager.Buy(LOVEPurchases.loveSale);
    }

    public void RestorePurchases()
    {
        manager.RestorePurchases();
    }

    public string GetFullStoryPrice()
    {
        return manager.GetPriceOf(LOVEPurchases.loveSale);
    }

    public bool IsInitialized()
    {
        return manager.Initialized;
    }
}
