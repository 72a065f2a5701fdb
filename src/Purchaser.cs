/*
 * Runs in-app purchases through Unity IAP for one remove-ads product plus the consumable and
 * non-consumable id lists in GlobalConfig. The store controller lives in static fields shared by
 * every instance. Start registers all products once, and OnInitialized later stores the controller
 * and extension provider. Until then, buying and restoring fail early. Each buy or restore shows a
 * waiting popup that is hidden on every failure branch and after ProcessPurchase grants the
 * reward. ProcessPurchase matches the product id against each list and routes the reward to the
 * shop panel, an open unlock panel, or PackageManager.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Firebase.Analytics;
using Debug = UnityEngine.Debug;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so a store connection made by one instance survives that component being recreated,
    /// and Start skips initializing again.
    /// </summary>
    private static IStoreController m_StoreController = null;
    private static IExtensionProvider m_StoreExtensionProvider;

    private static Purchaser m_sInstnace;
    public static Purchaser Instance { get => m_sInstnace; }

    private void Awake()
    {
        m_sInstnace = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        // The guard only sees a finished initialization, because the fields are set in
        // OnInitialized. A call made while one is still pending passes through.
        if (IsInitialized())
        {
            return;
        }

        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(GlobalConfig.REMOVE_ADS_BUNDLE, ProductType.NonConsumable);

        for (int i = 0; i < GlobalConfig.CONSUM_IAP_BUNDLE.Length; i++)
        {
            builder.AddProduct(GlobalConfig.CONSUM_IAP_BUNDLE[i], ProductType.Consumable);
        }

        for (int i = 0; i < GlobalConfig.NONCONSUM_IAP_BUNDLE.Length; i++)
        {
            builder.AddProduct(GlobalConfig.NONCONSUM_IAP_BUNDLE[i], ProductType.NonConsumable);
        }

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyIAP(string id)
    {
        AdmobController.Instance.NotGoodToShowFocus();
        BuyProductID(id);
    }

    public void BuySubscription()
    {
    }

    private void BuyProductID(string productId)
    {
        // The popup is shown before any checks, which is why each failure branch below hides it
        // again.
        ShowLoadingIAP();

        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // The purchase finishes asynchronously. The popup stays up until ProcessPurchase
                // or OnPurchaseFailed closes it.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                CloseLoadingIAP();
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            CloseLoadingIAP();
        }
    }

    public void RestorePurchases()
    {
        ShowLoadingIAP();

        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            CloseLoadingIAP();
            return;
        }

        // Restore is attempted only on iPhone and macOS players. Every other platform hides the
        // popup at once.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // This callback only logs. Restored products arrive through ProcessPurchase, which is
            // where the popup is closed.
            apple.RestoreTransactions((bool result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            CloseLoadingIAP();
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Logged before any id matching, so every processed purchase is reported, including one
        // that matches no list.
        FirebaseAnalytics.LogEvent("buy_iap", "pack", args.purchasedProduct.definition.id);        
        if (string.Equals(args.purchasedProduct.definition.id, GlobalConfig.REMOVE_ADS_BUNDLE, System.StringComparison.Ordinal))
        {
            AdmobController.Instance.RemoveAds();
        }

        // The loops do not break. An id listed more than once, or in both lists, is rewarded once
        // per match.
        for (int i = 0; i < GlobalConfig.CONSUM_IAP_BUNDLE.Length; i++)
        {
            if (string.Equals(args.purchasedProduct.definition.id, GlobalConfig.CONSUM_IAP_BUNDLE[i], System.StringComparison.Ordinal))
            {
                // The reward index is one-based: the id at CONSUM_IAP_BUNDLE[0] calls
                // BuyComplete(1), and the id at index 2 calls BuyComplete(3).
                PlayScene.Instance.panelShop.BuyComplete(i + 1);
            }
        }

        for (int i = 0; i < GlobalConfig.NONCONSUM_IAP_BUNDLE.Length; i++)
        {
            if (string.Equals(args.purchasedProduct.definition.id, GlobalConfig.NONCONSUM_IAP_BUNDLE[i], System.StringComparison.Ordinal))
            {
                // An open unlock panel takes priority over an open level-select panel. Only when
                // neither is in the hierarchy is the pack unlocked directly, using
                // NONCONSUME_IAP_PACKTYPE at the same index as the bundle, so the two arrays must
                // stay aligned.
                if(PlayScene.Instance.panelUnlockPackage.gameObject.activeInHierarchy)
                {
                    PlayScene.Instance.panelUnlockPackage.OnUnlockSuccess();
                }
                else if (PlayScene.Instance.panelSelectLevel.gameObject.activeInHierarchy)
                {
                    PlayScene.Instance.panelSelectLevel.OnUnlockSuccess();
                }
                else
                {
                    PackageManager.Instance.UnlockAllPackage(GlobalConfig.NONCONSUME_IAP_PACKTYPE[i]);
                }
            }
        }
        CloseLoadingIAP();
        // Returning Complete tells Unity IAP the transaction is finished, so every reward must be
        // granted before this line.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
        CloseLoadingIAP();
    }

    public string GetLocalPrice(string productId)
    {
        // Precondition: the store must be initialized and productId registered in
        // InitializePurchasing. Neither is checked here.
        Product product = m_StoreController.products.WithID(productId);
        return product.metadata.localizedPriceString;
    }

    private void CloseLoadingIAP()
    {
        UIManager.Instance.HidePopup(PopupName.PopupWaiting);
    }

    private void ShowLoadingIAP()
    {
        UIManager.Instance.ShowPopup(PopupName.PopupWaiting);
    }
}
