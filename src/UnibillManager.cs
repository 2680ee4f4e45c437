/*
 * Registers the game's in-app products with Unity IAP in Awake, starts store initialization, and
 * relays purchase outcomes back to whoever asked for them. A purchase starts in PurchaseItem,
 * which shows a region-specific loading overlay, stores the caller's callback in OnPurchased and
 * asks the controller to buy. The store answers later through ProcessPurchase or OnPurchaseFailed,
 * and each of these hides the same overlay. ProcessPurchase also invokes the stored callback and
 * forwards price data to AppsFlyerManager. PurchaseItem relies on m_Controller, which is set only
 * once OnInitialized has run.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;


/// <summary>
/// Acts as the IStoreListener passed to UnityPurchasing.Initialize, so Unity IAP calls its
/// OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed methods.
/// </summary>
public class UnibillManager : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Holds the callback for the purchase in progress; PurchaseItem overwrites it on every call,
    /// so ProcessPurchase notifies only the most recent caller.
    /// </summary>
    public Action<PurchaseEventArgs> OnPurchased;
    /// <summary>
    /// Set in OnInitialized and null until the store has finished initializing.
    /// </summary>
    private IStoreController m_Controller;
    /// <summary>
    /// Obtained in OnInitialized and used only to register OnDeferred.
    /// </summary>
    private IAppleExtensions m_AppleExtensions;
    public void Awake()
    {
        // The builder only collects the product catalog; nothing reaches the store until
        // Initialize is called with it at the end of Awake.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        var apple = builder.Configure<IGooglePlayConfiguration>();
        apple.SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");


        // Every product is Consumable, so each can be bought any number of times, and the store
        // expects every purchase to be completed, which ProcessPurchase does. PurchaseItem must
        // receive one of these exact id strings for WithID to find the product.
        builder.AddProduct("ws_50_jewels", ProductType.Consumable);
        builder.AddProduct("ws_110_jewels", ProductType.Consumable);
        builder.AddProduct("ws_170_jewels", ProductType.Consumable);
        builder.AddProduct("ws_235_jewels", ProductType.Consumable);
        builder.AddProduct("ws_300_jewels", ProductType.Consumable);
        builder.AddProduct("ws_400_jewels", ProductType.Consumable);
        builder.AddProduct("ws_550_jewels", ProductType.Consumable);
        builder.AddProduct("ws_700_jewels", ProductType.Consumable);
        builder.AddProduct("ws_1000_jewels", ProductType.Consumable);
        builder.AddProduct("ws_1450_jewels", ProductType.Consumable);
        builder.AddProduct("ws_2500_jewels", ProductType.Consumable);
        builder.AddProduct("ws_4000_jewels", ProductType.Consumable);

        // The base, sale, cohort and cohort sale groups each register twelve ids.
        builder.AddProduct("ws_50_jewels_sale", ProductType.Consumable);
        builder.AddProduct("ws_150_jewels_sale", ProductType.Consumable);
        builder.AddProduct("ws_250_jewels_sale", ProductType.Consumable);
        builder.AddProduct("ws_350_jewels_sale", ProductType.Consumable);
        builder.AddProduct("ws_450_jewels_sale", ProductType.Consumable);
        builder.AddProduct("ws_600_jewels_sale", ProductType.Consumable);
        builder.AddProduct("ws_850_jewels_sale", ProductType.Consumable);
        builder.AddProduct("ws_1100_jewels_sale", ProductType.Consumable);
        builder.AddProduct("ws_1600_jewels_sale", ProductType.Consumable);
        builder.AddProduct("ws_2500_jewels_sale", ProductType.Consumable);
        builder.AddProduct("ws_4500_jewels_sale", ProductType.Consumable);
        builder.AddProduct("ws_8000_jewels_sale", ProductType.Consumable);

        builder.AddProduct("ws_110_jewels_cohort", ProductType.Consumable);
        builder.AddProduct("ws_200_jewels_cohort", ProductType.Consumable);
        builder.AddProduct("ws_350_jewels_cohort", ProductType.Consumable);
        builder.AddProduct("ws_450_jewels_cohort", ProductType.Consumable);
        builder.AddProduct("ws_600_jewels_cohort", ProductType.Consumable);
        builder.AddProduct("ws_900_jewels_cohort", ProductType.Consumable);
        builder.AddProduct("ws_1200_jewels_cohort", ProductType.Consumable);
        builder.AddProduct("ws_1500_jewels_cohort", ProductType.Consumable);
        builder.AddProduct("ws_1800_jewels_cohort", ProductType.Consumable);
        builder.AddProduct("ws_2900_jewels_cohort", ProductType.Consumable);
        builder.AddProduct("ws_5000_jewels_cohort", ProductType.Consumable);
        builder.AddProduct("ws_8000_jewels_cohort", ProductType.Consumable);

        builder.AddProduct("ws_110_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_250_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_450_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_600_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_800_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_1100_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_1500_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_2000_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_2400_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_3500_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_6250_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_10000_jewels_cohort_sale", ProductType.Consumable);
        builder.AddProduct("ws_starterpack", ProductType.Consumable);

		//추가
		builder.AddProduct("ws_165_jewel_halloween", ProductType.Consumable);
		// The event packs follow the same rules; removing an id here means PurchaseItem can no
		// longer find that product.
		builder.AddProduct("ws_36_jewel_thanksgiving", ProductType.Consumable);
		builder.AddProduct("ws_104_jewel_thanksgiving", ProductType.Consumable);
		builder.AddProduct("ws_353_jewel_thanksgiving", ProductType.Consumable);
		builder.AddProduct("ws_38_jewel_blackfriday", ProductType.Consumable);
		builder.AddProduct("ws_100_jewel_blackfriday", ProductType.Consumable);
		builder.AddProduct("ws_263_jewel_blackfriday", ProductType.Consumable);
		builder.AddProduct("ws_470_jewel_blackfriday", ProductType.Consumable);
		builder.AddProduct("ws_41_jewel_cybermonday", ProductType.Consumable);
		builder.AddProduct("ws_106_jewel_cybermonday", ProductType.Consumable);
		builder.AddProduct("ws_278_jewel_cybermonday", ProductType.Consumable);
		builder.AddProduct("ws_494_jewel_cybermonday", ProductType.Consumable);
		builder.AddProduct("ws_690_jewel_cybermonday", ProductType.Consumable);
		builder.AddProduct("ws_147_jewel_christmas_sale", ProductType.Consumable);
		builder.AddProduct("ws_129_jewel_valentine2018", ProductType.Consumable);
		builder.AddProduct("ws_104_jewel_saint2018", ProductType.Consumable);
		builder.AddProduct("ws_165_jewel_easter2018", ProductType.Consumable);
		builder.AddProduct("ws_104_jewel_mother2018", ProductType.Consumable);


        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {

        m_Controller = controller;
        // Registering this listener routes purchases that the store reports as deferred to
        // OnDeferred, which only logs them.
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
            }

        }

    }
    /// <summary>
    /// Unity IAP calls this for each successful purchase and then waits for the returned result.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {


        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        // Chooses the Korean or the default overlay from APP_COUNTY. PurchaseItem and
        // OnPurchaseFailed use the same test, so all three must change together or an overlay
        // stays visible.
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            Loading.instance._Loading_k.SetActive(false);
        }
        else
        {
            Loading.instance._Loading.SetActive(false);
        }

        // When no callback has been stored, the purchase is still completed below, but neither the
        // reward callback nor the analytics event runs.
        if (OnPurchased != null)
        {
            OnPurchased(e);

            // Builds the analytics event from the store metadata: the currency code, the localized
            // price as revenue, a fixed quantity of 1 and the product id. For example, a 1.99 USD
            // pack sends af_currency USD, af_revenue 1.99 and af_quantity 1.
            Dictionary<string, string> eventValue = new Dictionary<string, string>();
            eventValue.Add("af_currency", e.purchasedProduct.metadata.isoCurrencyCode);
            eventValue.Add("af_revenue", e.purchasedProduct.metadata.localizedPrice.ToString());
            eventValue.Add("af_quantity", "1");
            eventValue.Add("af_content_id", e.purchasedProduct.definition.id); //Product SKU
            AppsFlyerManager.instance.SetAppsFlyerParams(eventValue);
        }

        // Complete tells Unity IAP that the consumable has been delivered, so it is not sent to
        // ProcessPurchase again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// This only hides the loading overlay; OnPurchased is not invoked, so the caller receives no
    /// failure notice.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {

        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);

        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            Loading.instance._Loading_k.SetActive(false);
        }
        else
        {
            Loading.instance._Loading.SetActive(false);
        }



    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        // Any reason not listed here produces only the generic log line above.
        switch (error)
        {

            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Show a message to the player that these products are not available on this device
                Debug.Log("No products available for purchase!");
                break;
        }

    }

    void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }

    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    /// <summary>
    /// OnInitialized must already have run, because m_Controller is used directly. The overlay
    /// shown here is hidden by ProcessPurchase on success or by OnPurchaseFailed on failure.
    /// </summary>
    public void PurchaseItem(string id, Action<PurchaseEventArgs> _onPurchased)
    {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            Loading.instance._Loading_k.SetActive(true);
        }
        else
        {
            Loading.instance._Loading.SetActive(true);
        }

        // The callback is stored before InitiatePurchase because the store reports the result
        // later through ProcessPurchase, which reads this field.
        OnPurchased = _onPurchased;
        m_Controller.InitiatePurchase(m_Controller.products.WithID(id));
    }

}
