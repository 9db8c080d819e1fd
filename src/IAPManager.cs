/*
 * Registers five consumable diamond products with Unity IAP on construction and keeps the store
 * controller once initialization succeeds. Each processed purchase maps its product id to a
 * diamond count, then credits the inventory and saves it. Results and failures are shown as
 * notifications in Japanese or English, depending on the localization setting.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class IAPManager : IStoreListener
{
    public const string Dia1 = "d1";
    public const string Dia2 = "d2";
    public const string Dia3 = "d3";
    public const string Dia4 = "d4";
    public const string DiaSP = "ds";
    /// <summary>
    /// Assigned only in OnInitialized, so it stays null until initialization finishes.
    /// </summary>
    public IStoreController controller;

    public IAPManager()
    {       
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(Dia1, ProductType.Consumable);
        builder.AddProduct(Dia2, ProductType.Consumable);
        builder.AddProduct(Dia3, ProductType.Consumable);
        builder.AddProduct(Dia4, ProductType.Consumable);
        builder.AddProduct(DiaSP, ProductType.Consumable);
        // Initialization is asynchronous; the outcome arrives later through OnInitialized or
        // OnInitializeFailed on this instance.
        UnityPurchasing.Initialize(this, builder);
    }


    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        string pid = e.purchasedProduct.definition.id;
        int diamond = 0;

        // Ids are matched by ordinal comparison. For example, "d3" gives 30, and an id that
        // matches nothing leaves diamond at 0.
        if (string.Equals(pid, Dia1, StringComparison.Ordinal)) { diamond = 1; }
        else if (string.Equals(pid, Dia2, StringComparison.Ordinal)) { diamond = 8; }
        else if (string.Equals(pid, Dia3, StringComparison.Ordinal)) { diamond = 30; }
        else if (string.Equals(pid, Dia4, StringComparison.Ordinal)) { diamond = 100; }
        else if (string.Equals(pid, DiaSP, StringComparison.Ordinal))
        {
            diamond = 10;
            // The special pack also sets a flag and persists it separately from the diamond total.
            GameManager.instance.purchasedOneTimeDia = true;
            DataMgr.instance.SaveOneTimeDiamond();
        }
        else
        {
            GameManager.instance.Nortification("Not found item");

        }
 
        // Runs for every id, so an unmatched id announces and adds 0.
        if (LocalizeMgr.instance.IsJP) { GameManager.instance.Nortification("ダイヤ入手数:" + diamond); }
        else { GameManager.instance.Nortification("Add Diamond:" + diamond); }
        GameManager.instance.inventoryManager.AddDiamond(diamond);
        DataMgr.instance.SaveDiamond();

        // Complete tells Unity IAP the purchase is finished, so it is not kept pending.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        // Only argument {1}, the failure reason, appears in the message; the store-specific id is
        // passed but not shown.
        if (LocalizeMgr.instance.IsJP) { GameManager.instance.Nortification(string.Format("購入失敗: {1}", product.definition.storeSpecificId, reason)); }
        else { GameManager.instance.Nortification(string.Format("Purchase Fail: {1}", product.definition.storeSpecificId, reason)); }

    }
}
