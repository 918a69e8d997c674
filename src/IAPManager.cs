/*
 * Wraps Unity IAP as a lazily created singleton that acts as its own store listener. Init
 * registers a product and starts initialization, and OnInitialized stores the controller and
 * extensions. Each buy or restore shows a loading overlay, sets m_IsPurchasing and starts a
 * ten-second "PurchaseTimer" that reports a connection failure if no result arrives. The purchase
 * and restore callbacks cancel that timer and start "DelayShowPause", which clears the flag three
 * seconds later. GameManager's pause handling checks that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : IStoreListener
{
    private static IAPManager m_Instance;
    public static IAPManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new IAPManager();
            }
            return m_Instance;
        }
    }

    private bool m_Inited = false;

    private IStoreController m_controller;   //Unity抽象类、控制器
    private IExtensionProvider m_extensions; //第三方、扩展器

    internal bool m_IsPurchasing = false;

    public void Init()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        string[] ProductIDs = System.Enum.GetNames(typeof(ProductName));
        // Only the first name in the ProductName enum is registered, as a consumable.
        builder.AddProduct(ProductIDs[0], ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyProduct(string ProductId)
    {
        // Until initialization succeeds, a buy request only retries Init and returns without
        // buying.
        if (!m_Inited)
        {
            Init();
            return;
        }
        UIRoot.Instance.ShowTransLoading();
        // Cancelling a pending flag reset keeps m_IsPurchasing true for this new purchase.
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        CoroutineManager.Instance.AddCoroutine("PurchaseTimer", PurchaseTimer());
        m_IsPurchasing = true;
        m_controller.InitiatePurchase(ProductId);
    }

    public string GetProductPrice(string ProductId)
    {
        if (!m_Inited)
        {
            Init();
            return "???";
        }
        foreach (var item in m_controller.products.all)
        {
            if (item.definition.id.Equals(ProductId))
            {
                return item.metadata.localizedPriceString;
            }
        }
        return "???";
    }

    public void RestoreTransaction()
    {
        UIRoot.Instance.ShowTransLoading();
        CoroutineManager.Instance.RemoveCoroutine("DelayShowPause");
        CoroutineManager.Instance.AddCoroutine("PurchaseTimer", PurchaseTimer());
        m_IsPurchasing = true;
        // The callback follows the purchase paths: it cancels the timer, closes the overlay,
        // reports the result, then schedules the flag reset.
        m_extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) =>
        {
            CoroutineManager.Instance.RemoveCoroutine("PurchaseTimer");
            UIRoot.Instance.CloseLoading(true);
            if (result)
            {
                UIRoot.Instance.ShowFloatingText(LanguageID.RestoreSuccess);
            }
            else
            {
                UIRoot.Instance.ShowFloatingText(LanguageID.RestoreFailed);
            }
            CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_controller = controller;
        m_extensions = extensions;
        m_Inited = true;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // BuyProduct and GetProductPrice will retry Init on their next call.
        m_Inited = false;
        //初始化失败（场景：没有网络时）
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        // Only the get_all_answer product unlocks anything. Returning Complete tells the store the
        // purchase is finished.
        if (e.purchasedProduct.definition.id.Equals(ProductName.get_all_answer.ToString()))
        {
            GameDataManager.GetAllAnswer = true;
        }

        CoroutineManager.Instance.RemoveCoroutine("PurchaseTimer");
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        UIRoot.Instance.CloseLoading(true);
        UIRoot.Instance.ShowFloatingText(LanguageID.PurchaseSuccess);
        //支付成功
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        CoroutineManager.Instance.RemoveCoroutine("PurchaseTimer");
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
        UIRoot.Instance.CloseLoading(true);
        UIRoot.Instance.ShowFloatingText(LanguageID.PurchaseFailed);
        //支付失败
    }

    IEnumerator PurchaseTimer()
    {
        // Waits in scaled time. If no result has arrived by then, the overlay is replaced by a
        // connection-failed window.
        yield return new WaitForSeconds(10);
        UIRoot.Instance.CloseLoading(true);
        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowConnectionFailed();
        CoroutineManager.Instance.AddCoroutine("DelayShowPause", DelayShowPause());
    }

    IEnumerator DelayShowPause()
    {
        yield return new WaitForSeconds(3);
        m_IsPurchasing = false;
    }
}
