/*
 * Runs in-app purchases as a chain of backend and store steps. InitPayments turns the backend
 * bundle list into products and asks the store for their details, which
 * DidFinishProductsRequestEvent copies back by SKU. A purchase registers a temporary payment
 * reference with the backend, then starts the store purchase. Each purchased or restored
 * transaction is saved to PaymentsBackup and sent to the backend, and BuyProductRealMoneyCB then
 * closes the flow, calls the caller's callback and reports revenue. The temporal* fields carry
 * this single in-progress purchase between the asynchronous steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;
using VoxelBusters.NativePlugins;
using SimpleJSON;

public class Payments : MonoBehaviour
{
    /// <summary>
    /// The numbers match the backend "tipo" value cast in PRINOTRAProduct.
    /// </summary>
    public enum TypeProduct { Gems = 4, PackPremium = 3, Tournament = 1, Offer = 2, Pack = 5 }
    /// <summary>
    /// Store product ids of the backend bundles, rebuilt on every SetPaymentBundles call.
    /// </summary>
    public List<string> paymentsBundles;

    /// <summary>
    /// Assigned in Awake, so the most recent instance to wake is the one other code reaches.
    /// </summary>
    public static Payments instance = null;

    private List<PRINOTRAProduct> productsFromBackend;

    /// <summary>
    /// Set in BuyProduct and cleared in FinishPaymentProcess, so it spans the backend and store
    /// round trips.
    /// </summary>
    private bool paying;
    public static bool isRightSideOfferPayment;

    /// <summary>
    /// These three fields describe the purchase in progress; a new BuyProduct overwrites them.
    /// </summary>
    private PRINOTRAProduct temporalProduct;
    private string temporalPaymentReference;
    private Action<PRINOTRAProduct, JSONNode> temporalCallback;

    /// <summary>
    /// Last purchased or restored transaction from the latest transaction event, or null if that
    /// event held none.
    /// </summary>
    private BillingTransaction temporalProductBought;
    /// <summary>
    /// Revenue string from the last purchase the backend confirmed.
    /// </summary>
    public string lastRevenue = string.Empty;
    
    private void Awake()
    {
        instance = this;
        productsFromBackend = new List<PRINOTRAProduct>();

        // Keeping the object across scene loads keeps the billing event handlers subscribed while
        // the store answers.
        DontDestroyOnLoad(gameObject);
    }

    public BillingTransaction GetTemporalProductBought()
    {
        return temporalProductBought;
    }
    
    public bool HasProducts()
    {
        if(productsFromBackend.Count <= 0) { return false; }
        return true;
    }

    public bool IsPaying() { return paying; }

    public void InitPayments(JSONNode dataPayments)
    {
        // SetPaymentBundles adds to productsFromBackend instead of replacing it, so each call
        // appends one product per bundle.
        SetPaymentBundles(dataPayments);

        List<BillingProduct> productsList = new List<BillingProduct>();
        if(productsFromBackend == null || productsFromBackend.Count == 0)
        {
            Debug.Log("IAP PRODUCTS EMPTY");
        }
        foreach (PRINOTRAProduct product in productsFromBackend)
        {
            productsList.Add(product.GetBillingProduct());
        }
        // The store answers asynchronously through DidFinishProductsRequestEvent. An empty list is
        // still sent.
        NPBinding.Billing.RequestForBillingProducts(productsList.ToArray());
    }

    private void OnEnable()
    {
        // Handlers are attached while enabled and detached in OnDisable, so a disabled object
        // receives no billing events.
        Billing.DidFinishProductsRequestEvent += DidFinishProductsRequestEvent;
        Billing.DidReceiveTransactionInfoEvent += DidReceiveTransactionInfoEvent;
    }

    private void OnDisable()
    {
        Billing.DidFinishProductsRequestEvent -= DidFinishProductsRequestEvent;
        Billing.DidReceiveTransactionInfoEvent -= DidReceiveTransactionInfoEvent;
    }

    private void DidFinishProductsRequestEvent(BillingProduct[] _regProductsList, string _error)
    {
        // The error is only reported; any products that came back are still applied below.
        if (_error != null)
        {
            FabricReporting.ReportarError("DidFinishProductsRequestEvent", "Error: " + _error);
            Debug.Log("ERROR - Loading product from store: " + _error);
        }
        if (_regProductsList == null){ return; }
        foreach (BillingProduct item in _regProductsList)
        {
            // Store products are matched to backend products by SKU, and store products with no
            // match are ignored.
            PRINOTRAProduct productFromBackend = GetProductInfoBySKU(item.ProductIdentifier);
            if (productFromBackend == null) { continue; }
            productFromBackend.SetBillingProduct(item);
            productFromBackend.SetLocalizedPrice(item.LocalizedPrice);
            productFromBackend.Price = item.Price;
        }
    }

    public PRINOTRAProduct GetProductByType(TypeProduct typeProduct)
    {
        // Find returns the first product of that type, or null when none exists.
        return productsFromBackend.Find(product => product.GetTypeProduct() == typeProduct);
    }

    public List<PRINOTRAProduct> GetProductListByType(TypeProduct typeProduct)
    {
        return productsFromBackend.FindAll(product => product.GetTypeProduct() == typeProduct);
    }

    public PRINOTRAProduct GetProductByType(TypeProduct typeProduct, int packs)
    {
        return productsFromBackend.Find(product => product.GetTypeProduct() == typeProduct && product.GetPacks() == packs);
    }

    public PRINOTRAProduct GetProductByID(int identifier)
    {
        return productsFromBackend.Find(product => product.GetID() == identifier);
    }

    public PRINOTRAProduct GetProductInfoBySKU(string sku)
    {
        // Every product created in SetPaymentBundles has a store product, so GetBillingProduct is
        // not null here.
        return productsFromBackend.Find(product => product.GetBillingProduct().ProductIdentifier == sku);
    }

    public void SetPaymentBundles(JSONNode bundlesData)
    {
        paymentsBundles = new List<string>();
        if (bundlesData == null) { return; }
        // Each child must supply "product" (the store id), plus the "id", "packs", "extra" and
        // "tipo" fields that the PRINOTRAProduct constructor reads.
        foreach (JSONNode item in bundlesData.Childs)
        {
            paymentsBundles.Add(item["product"].Value);
            // The store product is registered under its Android id only, taken from the bundle's
            // "product" field.
            PlatformID[] platformIDList = new PlatformID[] { PlatformID.Android(item["product"].Value) };
            BillingProduct billingProduct = BillingProduct.Create(string.Empty, true, platformIDList);

            PRINOTRAProduct productFromBackend = new PRINOTRAProduct(item);
            productFromBackend.SetBillingProduct(billingProduct);
            productsFromBackend.Add(productFromBackend);
        }
    }

    public PRINOTRAProduct GetTournamentPaymentBundle()
    {
        return GetProductByType(TypeProduct.Tournament);
    }

    public void ProcessFinishProductBought(PRINOTRAProduct productBought, BillingTransaction transactionProductBought, string revenue)
    {
        Debug.Log("EVENTO COMPRAS FACEBOOK");
        // float.Parse throws on text that is not a number in the current culture, and that would
        // stop the method before anything below runs.
        FB.LogAppEvent
        (
            "fb_mobile_purchase",
            float.Parse(revenue),
            null
        );
        FB.LogAppEvent("PRUEBA DE TESTER", 666, null);

        // The Facebook events above are logged even when there is no transaction; the steps below
        // need one.
        if (transactionProductBought == null) { return; }

        AdvertisementManager.DisableAdvertisements();
        // NotifyPaymentEvents runs before SetAsPayer, so its isPayer check still sees the state
        // before this purchase, and the first-time-depositor event fires only on a user's first
        // purchase.
        NotifyPaymentEvents(productBought, transactionProductBought, revenue);
        User.instance.SetAsPayer();
    }

    private void NotifyPaymentEvents(PRINOTRAProduct productBought, BillingTransaction transactionProductBought, string revenue)
    {
        AppsFlyerFTB.Purchased(productBought.Price, productBought.GetCurrencyCode(), revenue);
        AnalyticsFTB.product_buyed(transactionProductBought.TransactionIdentifier, productBought.GetBillingProduct().ProductIdentifier, productBought.Price, 1, productBought.GetCurrencyCode(), productBought.GetTypeProduct());

        double revenueInDouble = 0;
        double.TryParse(revenue, out revenueInDouble);
        
        JSONNode jsonNode = JSON.Parse(transactionProductBought.RawPurchaseData);
        
        string productId = string.Empty;
        productId = transactionProductBought.TransactionIdentifier;

        if (User.instance.isPayer())
        {
            return;
        }
        else
        {
            AppsFlyerFTB.FirstTimeDepositor();
        }
    }

    public void BuyProduct(PRINOTRAProduct product, Action<PRINOTRAProduct, JSONNode> callback, bool isRightSideOffer = false)
    {
        // A saved payment is a store transaction that the backend has neither accepted nor
        // rejected with -6001. It is resent instead of starting a new purchase.
        PaymentsBackup backupSK = PaymentsBackup.GetInstance();
        if (backupSK.HasSavedPayment())
        {
            RestorePurchase();
            return;
        }
        if (product == null)
        {
            FabricReporting.ReportarError("BuyProduct", "Product not found");
            return;
        }
        isRightSideOfferPayment = isRightSideOffer;
        paying = true;
        UIOverlayManager.CreateTimedSpinner();
        
        temporalProduct = product;
        temporalCallback = callback;
        
        // Builds a JSON body whose orderId is the store product id; for id "x" the body is
        // {"orderId":"x"}.
        string data = "{\"orderId\":\"" + product.GetBillingProduct().ProductIdentifier + "\"}";
        Services.instance.insertTemporalPayment(data, insertTemporalPaymentCallback);
    }

    private void insertTemporalPaymentCallback(JSONNode response)
    {
        // On a bad status, only an error overlay is shown and the store purchase is never started.
        if(!Services.IsCorrectStatus(response["status"].AsInt))
        {
            FabricReporting.ReportarError("insertTemporalPaymentCallback", "Status: " + response["status"]);

            //Error Request
            UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.", null);
            return;
        }
        
        // The backend reference is saved to the backup before the store purchase starts, so it can
        // still be recovered if the app stops in between.
        temporalPaymentReference = response["InAPPPurchases"]["referencia"].Value;

        PaymentsBackup.GetInstance().SaveTemporalPayment(temporalPaymentReference);
        // The store reports the outcome through DidReceiveTransactionInfoEvent.
        NPBinding.Billing.BuyProduct(temporalProduct.GetBillingProduct().ProductIdentifier);
    }

    private void DidReceiveTransactionInfoEvent(BillingTransaction[] _transactionList, string _error)
    {
        if (_error != null)
        {
            FabricReporting.ReportarError("DidReceiveTransactionInfoEvent", "Error: " + _error);
        }
        Debug.Log(string.Format("Billing transaction finished. Error = {0}.", _error));
        // Cleared first so that it reflects only transactions from this event.
        temporalProductBought = null;
        if (_transactionList == null) 
        {
            FinishPaymentProcess();
            return;
        }
        Debug.Log(string.Format("Count of transaction information received = {0}.", _transactionList.Length));
        // States other than PURCHASED and RESTORED are skipped. Each kept transaction is saved
        // with the current reference and sent to the backend. With several kept transactions, the
        // last one stays in temporalProductBought and temporalProduct.
        foreach (BillingTransaction _transaction in _transactionList)
        {
            Debug.Log("BillingTransaction");
            if (
                _transaction.TransactionState != eBillingTransactionState.PURCHASED &&
                _transaction.TransactionState != eBillingTransactionState.RESTORED
                )
            {
                Debug.Log("CONTINUE BILLING");
                continue;
            }
            temporalProductBought = _transaction;
            Debug.Log(" ------------     Antes del insertPago");
            temporalProduct = GetProductInfoBySKU(_transaction.ProductIdentifier);

            PaymentsBackup.GetInstance().SavePayment(_transaction, temporalPaymentReference);
            PRINOTRATransaction prinotraTransaction = new PRINOTRATransaction(_transaction, temporalProduct, temporalPaymentReference);
            Services.instance.buyProductRealMoney(prinotraTransaction, BuyProductRealMoneyCB);
        }

        // When no transaction was kept, the flow ends here; otherwise BuyProductRealMoneyCB ends
        // it.
        if(temporalProductBought == null)
        {
            FinishPaymentProcess();
        }
    }

    private void FinishPaymentProcess()
    {
        UIOverlayManager.DestroySpinner();
        paying = false;
        PaymentsBackup.GetInstance().DeleteTemporalPayment();
    }

    private void BuyProductRealMoneyCB(JSONNode response)
    {
        // The spinner and paying flag are cleared first, whatever the backend answered.
        FinishPaymentProcess();
        // Status -6001 rejects the payment, so its backup is deleted and it is not resent. Other
        // bad statuses below keep the backup, so RestorePurchase or BuyProduct send it again
        // later.
        if(response["status"].AsInt == -6001)
        {
            UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.", null);
            FabricReporting.ReportarError("BuyProductRealMoneyCB", "InvalidPayment: " + -6001);
            RemoveBackupPayment();
            return;
        }
        if (!Services.IsCorrectStatus(response["status"].AsInt))
        {
            UIOverlayManager.CreateErrorOverlay("Something went horribly wrong. Please try again.", null);
            FabricReporting.ReportarError("BuyProductRealMoneyCB", "Incorrect Status: " + response["status"].AsInt);
            return;
        }
        RemoveBackupPayment();
        // The caller's callback runs before revenue is computed and reported.
        temporalCallback(temporalProduct, response);


        string revenue = GetRevenue(response);
        lastRevenue = revenue;
        ProcessFinishProductBought(temporalProduct, temporalProductBought, revenue);
    }

    private string GetRevenue(JSONNode response)
    {
        if(response["InAPPPurchases"]["beneficio"] == null)
        {
            // Without a backend figure, revenue falls back to 70% of the store price: a Price of
            // 4.99 gives about 3.493, formatted as text.
            return (temporalProduct.Price * 0.7f).ToString();
        }
        return response["InAPPPurchases"]["beneficio"];
    }

    /// <summary>
    /// Only InvalidCastException is caught here; any other exception from DeletePayment propagates.
    /// </summary>
    private void RemoveBackupPayment()
    {
        try
        {
            PaymentsBackup.GetInstance().DeletePayment();
        }
        catch (InvalidCastException e)
        {
            FabricReporting.ReportarError("ERROR DELETING TEMPORAL PAYMENT REFERENCE", "Error: " + e);
            Debug.LogError("ERROR DELETING TEMPORAL PAYMENT REFERENCE");
        }
    }

    /// <summary>
    /// The two checks are independent. A saved transaction is resent to the backend. Temporary
    /// references with no transaction ask the store to restore, and the restored transactions then
    /// arrive in DidReceiveTransactionInfoEvent.
    /// </summary>
    public void RestorePurchase()
    {
        PaymentsBackup backupSK = PaymentsBackup.GetInstance();
        if (backupSK.HasSavedPayment())
        {
            UIOverlayManager.CreateTimedSpinner();
            Services.instance.buyProductRealMoney(backupSK.GetTransactionRestored(), BuyProductRealMoneyCB);
        }
        if (backupSK.HasTemporalPaymentsToRestore())
        {
            RestoreCompletedTransactions();
        }
    }

    public void RestoreCompletedTransactions()
    {
        NPBinding.Billing.RestoreCompletedTransactions();
    }
}
