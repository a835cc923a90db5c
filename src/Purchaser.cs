using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the store connection outlives this component and is shared by every Purchaser;
    /// Start only initializes while it is still null.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider;
    public Product removeAds;

    public static string RemoveAdnonConsumable = "com.removeadvertisement";
    public int[] P1Coins;
    void Start()
    {
        if (m_StoreController == null)
        {
            InitializePurchasing();
            // Initialization finishes later, so this first call only logs "Not initialized";
            // OnInitialized repeats it once the store is ready.
            BuyProductID();
        }
    }
    public void InitializePurchasing()
    {
        if (IsInitialized())
        {

            return;
        }
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Must match the ID set up in the store; ProcessPurchase compares against this same
        // string.
        builder.AddProduct(RemoveAdnonConsumable, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);

    }
    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }
    public void BuyNonConsumable()
    {
        // Needs the store initialized and removeAds looked up by BuyProductID first.
        m_StoreController.InitiatePurchase(removeAds);
    }
    private void BuyProductID()
    {
        print("dmfjvdmkkm------------" + IsInitialized());
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            removeAds = m_StoreController.products.WithID(RemoveAdnonConsumable);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (removeAds != null && removeAds.availableToPurchase)
            {


                // Stores the localized price so other screens can show it without querying the
                // store.
                PlayerPrefs.SetString("price6", removeAds.metadata.localizedPriceString);
                print("removeAds.metadata.localizedPriceString--> " + removeAds.metadata.localizedPriceString);
            }
            else
            {
                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            // ... report the fact Purchasing has not succeeded initializing yet.
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
        // Now the controller is set, the product lookup and price caching can succeed.
        BuyProductID();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Purchasing set-up has not succeeded. Check error for reason.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The remove-ads product has been purchased by this user.
        if (string.Equals(args.purchasedProduct.definition.id, RemoveAdnonConsumable, System.StringComparison.Ordinal))
        {
            print("MSBVC");
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
            // Persists the ad-free state; 1 means ads are removed.
            PlayerPrefs.SetInt("ads", 1);
        }

        // Complete tells the store the purchase is done and need not be delivered again, so the
        // flag must be saved before this return.
        return PurchaseProcessingResult.Complete;
    }
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
