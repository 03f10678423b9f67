/*
 * Sells one non-consumable product, "vip", through Unity IAP. Awake registers the product and
 * starts store initialization with this object as listener. OnInitialized stores the controller
 * that Buy needs, so a Buy before that only shows a reminder. A processed purchase turns on
 * GameConfig.SHOWVIPMODE and closes the VIP panel. Failures only log or show a reminder.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class VipPunchManager : MonoSingletion<VipPunchManager>, IStoreListener
{
    public const string PRODUCTID = "vip";

    IStoreController controller;

    protected override void Awake()
    {
        base.Awake();
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(PRODUCTID, ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void Buy()
    {
        if (controller == null)
        {
            UIManager.Instance.ShowTextRemind("Store unavailable");
            return;
        }
        controller.InitiatePurchase(PRODUCTID);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        this.controller = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("VipPunchManager: store init failed " + error);
    }

    // Also runs on start-up for an owned VIP product, so the VIP mode is restored each launch.
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        GameConfig.SHOWVIPMODE = true;
        UIManager.Instance.CloseUI(UI_vip.UINAME);
        // Complete tells Unity IAP that this purchase needs no further handling, so it is not kept
        // pending.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        UIManager.Instance.ShowTextRemind("Purchase failed: " + reason);
    }
}
