/*
 * Registers one non-consumable product with Unity IAP on Start. The store controller arrives later
 * through OnInitialized, and until then Purchase only logs. Each purchase is announced as an event
 * and answered Complete at once, so the store treats the transaction as finished. A failed
 * purchase shows a tip.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through Unity IAP; lives on the GameManager object. A completed purchase is
/// sent as GEventType.PurchaseOk.
/// </summary>
public class IAP : MonoBehaviour, IStoreListener
{
    public static IAP Instance;

    private IStoreController mStoreController;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("remove_ads", ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    public void Purchase(string productId)
    {
        // The controller stays null while initialization is pending or after it failed, so the
        // purchase is dropped with only a log line.
        if (mStoreController == null)
        {
            Debug.Log("IAP not initialized, can't buy " + productId);
            return;
        }
        mStoreController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("IAP initialized");
        mStoreController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("IAP init failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("IAP purchased " + e.purchasedProduct.definition.id);
        EventManager.SendEvent(GEventType.PurchaseOk, new RechargeEventData() {
            identifier = e.purchasedProduct.definition.id,
        });
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("IAP purchase failed: " + reason);
        Tip.Instance.ShowTip("Purchase failed");
    }
}
