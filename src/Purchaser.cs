/*
 * Runs in-app purchases through Unity IAP, with this object as the store listener. Init or
 * InitializePurchasing registers seven consumable products and starts initialization. The store
 * later calls OnInitialized, and its controller and extension provider are kept in static fields
 * that IsInitialized checks before buying or restoring. BuyProductID starts a purchase, and the
 * store then calls ProcessPurchase or OnPurchaseFailed. ProcessPurchase answers IapResult once and
 * clears it: true for the seven registered IDs, false for any other.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public class Purchaser : IStoreListener
{
    // 商品
    public event System.Action<bool> IapResult;

    /// <summary>
    /// BuyConsumable, BuyNonConsumable and BuySubscription read these public static fields at call
    /// time, so changing a field changes which product that method requests.
    /// </summary>
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    // IAP
    private const string product_1 = "commodity1";
    private const string product_2 = "commodity2";
    private const string product_3 = "commodity3";
    private const string product_4 = "commodity4";
    private const string product_5 = "commodity5";
    private const string product_6 = "commodity6";
    private const string product_7 = "commodity7";
    /// <summary>
    /// Static, so all Purchaser instances share one store connection, and a second instance's Init
    /// finds it already set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    public void Init()
    {
        // Checks only the controller; InitializePurchasing repeats the test with the extension
        // provider as well.
        if (m_StoreController == null)
        {
            // If we haven't set up the Unity Purchasing reference
            InitializePurchasing();
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        // StandardPurchasingModule supplies the store for the current platform. Each AddProduct
        // maps the generic product ID to the same string as its Google Play store ID.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct(product_1, ProductType.Consumable, new IDs {
            { product_1, GooglePlay.Name },
            });
        builder.AddProduct(product_2, ProductType.Consumable, new IDs {
            { product_2, GooglePlay.Name },
            });
        builder.AddProduct(product_3, ProductType.Consumable, new IDs {
            { product_3, GooglePlay.Name },
            });
        builder.AddProduct(product_4, ProductType.Consumable, new IDs {
            { product_4, GooglePlay.Name },
            });
        builder.AddProduct(product_5, ProductType.Consumable, new IDs {
            { product_5, GooglePlay.Name },
            });
        builder.AddProduct(product_6, ProductType.Consumable, new IDs {
            { product_6, GooglePlay.Name },
            });
        builder.AddProduct(product_7, ProductType.Consumable, new IDs {
            { product_7, GooglePlay.Name },
            });
        // Initialization is asynchronous: the call returns at once and the result arrives in
        // OnInitialized or OnInitializeFailed. Until then, purchases fail as not initialized.
        UnityPurchasing.Initialize(this, builder);
    }
    private bool IsInitialized()
    {
        // Both references come only from OnInitialized, so false here means initialization has not
        // finished or has failed.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
   
    /// <summary>
    /// 购买消耗
    /// </summary>
    public void BuyConsumable()
    {
        BuyProductID(kProductIDConsumable);
    }
    /// <summary>
    /// 购买非消耗
    /// </summary>
    public void BuyNonConsumable()
    {
        BuyProductID(kProductIDNonConsumable);
    }
    /// <summary>
    /// 购买订阅
    /// </summary>
    public void BuySubscription()
    {
        BuyProductID(kProductIDSubscription);
    }
    
    /// <summary>
    /// 根据ID购买商品
    /// </summary>
    /// <param name="productId"></param>
    public void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            // WithID returns null for an ID the store was not configured with, and that case falls
            // into the failure log below.
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // InitiatePurchase returns no result; the outcome reaches ProcessPurchase on
                // success or OnPurchaseFailed on failure.
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    /// <summary>
    /// 恢复购买
    /// </summary>
    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Only Apple platforms get a restore call. Restored transactions are delivered through
        // ProcessPurchase, and this callback only receives whether the restore ran.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// 初始化完成
    /// </summary>
    /// <param name="controller"></param>
    /// <param name="extensions"></param>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        // Storing both references here is what lets IsInitialized, BuyProductID and
        // RestorePurchases proceed.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
    /// <summary>
    /// 初始化失败
    /// </summary>
    /// <param name="error"></param>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Only logs. The static references stay null, so a later Init call tries to initialize
        // again.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// 处理购买
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // IDs are matched by ordinal comparison. Every registered branch does the same thing: it
        // answers IapResult with true and logs. The method grants nothing itself beyond that
        // answer.
        if (String.Equals(args.purchasedProduct.definition.id, product_1, StringComparison.Ordinal))
        {
            // 去广告
            if (IapResult != null)
            {
                // Clearing after the answer makes each subscription answer a single purchase, so
                // the caller subscribes again before the next buy.
                IapResult.Invoke(true);
                IapResult = null;
            }
            Debug.Log("购买去广告");
        }
         else if (String.Equals(args.purchasedProduct.definition.id, product_2, StringComparison.Ordinal))
        {
            //2000金币
            if (IapResult != null)
            {
                IapResult.Invoke(true);
                IapResult = null;
            }
            Debug.Log("2000金币");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, product_3, StringComparison.Ordinal))
        {
            //7000金币
            if (IapResult != null)
            {
                IapResult.Invoke(true);
                IapResult = null;
            }
            Debug.Log("7000金币");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, product_4, StringComparison.Ordinal))
        {
            //15500金币
            if (IapResult != null)
            {
                IapResult.Invoke(true);
                IapResult = null;
            }
            Debug.Log("15500金币");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, product_5, StringComparison.Ordinal))
        {
            //29500金币
            if (IapResult != null)
            {
                IapResult.Invoke(true);
                IapResult = null;
            }
            Debug.Log("29500金币");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, product_6, StringComparison.Ordinal))
        {
            //47500金币
            if (IapResult != null)
            {
                IapResult.Invoke(true);
                IapResult = null;
            }
            Debug.Log("47500金币");
        }
        else if (String.Equals(args.purchasedProduct.definition.id, product_7, StringComparison.Ordinal))
        {
            //60000金币
            if (IapResult != null)
            {
                IapResult.Invoke(true);
                IapResult = null;
            }
            Debug.Log("60000金币");
        }
        else
        {
            // An ID outside the seven registered products answers false, yet the method still
            // returns Complete below.
            if (IapResult != null)
            {
                IapResult.Invoke(false);
                IapResult = null;
            }
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// 购买失败
    /// </summary>
    /// <param name="product"></param>
    /// <param name="failureReason"></param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Only logs: IapResult is neither invoked nor cleared here, so its subscriber stays
        // attached after a failed or cancelled purchase.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
