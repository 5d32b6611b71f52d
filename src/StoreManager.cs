using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine.Events;


/// <summary>
/// Only one purchase callback is held at a time, and each callback is cleared after it runs, so it
/// fires at most once.
/// </summary>
public class StoreManager : Singleton<StoreManager> , IStoreListener
{

    public string[] ConsumableProductID;
    public string[] NonConsumableProductID;

    private UnityAction<bool> _CallBack;
    private bool Consumable = true;


    /// <summary>
    /// Static, so the store stays set up when a new StoreManager starts; Start then skips
    /// initialization.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;

    void Start()
    {
        // Start buy item
        if (m_StoreController == null)
        {
            // Add product need to be sold
            InitializePurchasing();
            // Retries every 3 s until both store objects are set. The repeat is never cancelled;
            // once initialized, InitCheck does nothing.
            InvokeRepeating("InitCheck", 0, 3f);
        }
    }

    public void InitializePurchasing()
    {
        // Set up in-app purchasing once
        if (IsInitialized())
        {
            // Stops a second Initialize call once the store is ready.
            return;
        }
        // Create a new ConfigurationBuilder and bind IAP service from factory
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Add Consumable Product
        foreach (string id in ConsumableProductID)
            builder.AddProduct(id, ProductType.Consumable);
        // Add NonConsumable Product
        foreach (string id in NonConsumableProductID)
            builder.AddProduct(id, ProductType.NonConsumable);
        // Kick off the remainder of the set-up with an asynchronous call;
        // the result arrives in OnInitialized or OnInitializeFailed.

        UnityPurchasing.Initialize(this, builder);
    }
    private bool IsInitialized()
    {
        // Initialized only when both m_StoreController and m_StoreExtensionProvider are set
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable(string productID, UnityAction<bool> callback)
    {
        // A purchase started before the previous one finishes replaces its callback and its
        // Consumable flag.
        _CallBack = callback;
        // Consumable only picks the log message in ProcessPurchase.
        Consumable = true;
        BuyProductID(productID);
    }

    public void BuyNonConsumable(string productID, UnityAction<bool> callback)
    {
        _CallBack = callback;
        Consumable = false;
        BuyProductID(productID);
    }

    public void BuySubscription()
    {

    }


    private void BuyProductID(string productId)
    {
        // If in-app purchase is constructed succesflly, search result according to productId
        if (IsInitialized())
        {
            // Returns null when productId was not added to the builder in InitializePurchasing.
            Product product = m_StoreController.products.WithID(productId);
            //D Purchases are not fulfilled until the transaction has been validated and finished with the Unity IAP purchasing system.
            //Note: You cannot make another purchase while a purchase is being validated
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                // Call the Unity in-app purchase system. 
                //D When the process is complete, Unity IAP invokes either the ProcessPurchase or OnPurchaseFailed method.
                m_StoreController.InitiatePurchase(product);
            }
            // Inirtation fail
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                if (_CallBack != null)
                {
                    _CallBack(false);
                    _CallBack = null;
                }
            }
        }
        // Return fail if failed 
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            if (_CallBack != null)
            {
                _CallBack(false);
                _CallBack = null;
            }
        }
    }

    // Restore
    public void RestorePurchases()
    {
        // If in-app purchase is not constructed 
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restore through the Apple store on iOS/OSX
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Fullfill the transaction in pending list
            apple.RestoreTransactions((result) =>
			{
				// A true result does not mean anything was restored; restored products arrive
				// through ProcessPurchase.
				Debug.Log("RestorePurchases continuing: " + result +
					". If no further messages, no purchases available to restore.");
			});
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    //MARK: -IStoreListener
    // Construction succeed
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        // IsInitialized becomes true only from here.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    // Check if constructed succesfully
    void InitCheck()
    {
        if (!IsInitialized())
        {
            InitializePurchasing();
        }
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Nothing is stored on failure, so InitCheck tries again within 3 s.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    void Update()
    {
        if (!IsInitialized())
        {

        }
    }

    /// <summary>
    /// Also runs for restored purchases, where _CallBack may be null and Consumable reflects the
    /// last Buy call rather than this product.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // A product finished a purchase successfully and Unity IAP calls ProcessPurchase, which should return either complete or pending
        if (Consumable)
        {
            Debug.Log("Buy A Consumable Item " + args.purchasedProduct.definition.id);
        }
        else
        {
            Debug.Log("Buy A Non Consumable Item " + args.purchasedProduct.definition.id);
        }
        // The caller hears of success before UpdatePurchase saves it.
        if (_CallBack != null)
        {
            _CallBack(true);
            _CallBack = null;
        }
        // Update purchase status
        UpdatePurchase(args.purchasedProduct.definition.id);

        //Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // waiting on validation from the Apple or Google bills

        return PurchaseProcessingResult.Complete;
    }



    // If Fail
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        // Debug purchase failed if product purchase failure or else
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
        if (_CallBack != null)
        {
            _CallBack(false);
            _CallBack = null;
        }



    }

    // Update
    void UpdatePurchase(string productID)
    {

        // Update different object based on different product id
        switch (productID)
        {
            // Only the no-ads product changes saved data.
            case ("com.mirino.extreme.bmx.uphill.racing.downhill.bicycle.vertigo.noads"):
					DataCentre.NoAds = true;
					Singleton<GAManager>.Instance.PurchaseEvent("USD", 105, "NonConsumable", productID, string.Empty);

                DataCentre.Save();
                break;
        }

        // Runs for every product id, including ones with no case above.
        DataCentre.Save();
    }
}
