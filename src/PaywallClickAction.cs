/*
 * Binds an ES_Decision_Button on the same GameObject to either buying the full story or restoring
 * purchases, chosen by a serialized enum. Both paths first play the press animation and show the
 * loading screen, then hand off to IAPController.
 */
using System;
using UnityEngine;

public class PaywallClickAction : MonoBehaviour
{
    public enum IAPButtonActions
    {
        Buy, Restore
    };
    [SerializeField] IAPButtonActions buttonActionToUse;

    void Start()
    {
        switch (buttonActionToUse)
        {
            case IAPButtonActions.Buy:
                GetComponent<ES_Decision_Button>()
                    .SetClickAction(() =>
                    {
                        ButtonAction();
                        WonderSingleton<IAPController>.I.BuyFullStory();
                    }, false);
                break;
            case IAPButtonActions.Restore:
                GetComponent<ES_Decision_Button>()
                    .SetClickAction(() =>
                    {
                        ButtonAction();
                        WonderSingleton<IAPController>.I.RestorePurchases();
                    }, false);
                break;
        }
    }

    private void ButtonAction()
    {
        GetComponent<ES_Decision_Button>().ButtonPressAnimation();
        WonderSingleton<GUI_LoadingScreen>.I.ShowFor(0);

        // Declared as null first so the lambda can refer to itself and unsubscribe after the first
        // purchase or restore result. This makes it a one-shot handler, so ShowFor(-1) runs once
        // per click.
        Action disableLoadingScreen = null;
        disableLoadingScreen = () =>
                               {
                                   WonderSingleton<GUI_LoadingScreen>.I.ShowFor(-1);
                                   WonderSingleton<IAPController>.I.OnAnyPurchaseOrRestoreResult -= disableLoadingScreen;
                               };

        WonderSingleton<IAPController>.I.OnAnyPurchaseOrRestoreResult += disableLoadingScreen;
    }
}
