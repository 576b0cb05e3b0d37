/*
 * Defines one non-consumable sale in the form IAPManager.Sales expects: a shared product ID plus
 * separate store IDs for Google Play and the Apple App Store.
 */
using Ralrenix;

public static class LOVEPurchases
{
    public static IAPManager.Sales loveSale = new IAPManager.Sales
    {
        type = UnityEngine.Purchasing.ProductType.NonConsumable,
        allPlatformsID = "de.evmevia.zallelia.virusfull",
        platformSpecificIDs = new UnityEngine.Purchasing.IDs
        {
            { "de.evmevia.zallelia.virusfullgoogle", UnityEngine.Purchasing.GooglePlay.Name },
            { "de.evmevia.zallelia.virusfulliOS", UnityEngine.Purchasing.AppleAppStore.Name },
        }
    };
}
