// Stand-in for VoxelBusters NativePlugins' Billing: products are made from the requested identifiers (no store prices); a purchase ends FAILED (unpaid); restoring finds nothing.
using System;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public delegate void RequestForBillingProductsCompletion(BillingProduct[] _regProductsList, string _error);

    public delegate void BuyProductCompletion(BillingTransaction[] _transactionList, string _error);

    public class Billing
    {
        public static event RequestForBillingProductsCompletion DidFinishProductsRequestEvent;
        public static event BuyProductCompletion DidReceiveTransactionInfoEvent;

        /// <summary>
        /// The completion event is raised before this call returns, with products built afresh from
        /// the request. The plugin raises it later, once the store has answered.
        /// </summary>
        public void RequestForBillingProducts(BillingProduct[] _productsList)
        {
            BillingProduct[] listed = _productsList
                .Select(p => new BillingProduct { ProductIdentifier = p.ProductIdentifier, IsConsumable = p.IsConsumable })
                .ToArray();
            if (DidFinishProductsRequestEvent != null)
            {
                DidFinishProductsRequestEvent(listed, null);
            }
        }

        public void BuyProduct(string _productID)
        {
            string error = "Payment failed";
            BillingTransaction transaction = new BillingTransaction { ProductIdentifier = _productID, TransactionState = eBillingTransactionState.FAILED, Error = error };
            Debug.Log("Billing: purchase of " + _productID + " failed");
            if (DidReceiveTransactionInfoEvent != null)
            {
                DidReceiveTransactionInfoEvent(new BillingTransaction[] { transaction }, error);
            }
        }

        public void RestoreCompletedTransactions()
        {
            if (DidReceiveTransactionInfoEvent != null)
            {
                DidReceiveTransactionInfoEvent(new BillingTransaction[0], null);
            }
        }
    }

    public class BillingProduct
    {
        public string Name { get; internal set; }
        public bool IsConsumable { get; internal set; }
        public string ProductIdentifier { get; internal set; }
        public string LocalizedPrice { get; internal set; }
        public float Price { get; internal set; }
        public string CurrencyCode { get; internal set; }
        public string CurrencySymbol { get; internal set; }

        // The product identifier is the Android one, as on the game's platform.
        public static BillingProduct Create(string _name, bool _isConsumable, params PlatformID[] _platformIDs)
        {
            PlatformID id = _platformIDs.FirstOrDefault(p => p.Platform == PlatformID.ePlatform.ANDROID);
            return new BillingProduct { Name = _name, IsConsumable = _isConsumable, ProductIdentifier = id == null ? null : id.Value };
        }
    }

    public enum eBillingTransactionState
    {
        PURCHASED,
        FAILED,
        RESTORED,
        REFUNDED
    }

    public class BillingTransaction
    {
        public string ProductIdentifier { get; internal set; }
        public string TransactionIdentifier { get; internal set; }
        public eBillingTransactionState TransactionState { get; internal set; }
        public string RawPurchaseData { get; internal set; }
        public string Error { get; internal set; }
    }
}

// In the global namespace so that it is not ambiguous with System.PlatformID in files that use both namespaces.
public class PlatformID
{
    public enum ePlatform
    {
        IOS,
        ANDROID
    }

    public ePlatform Platform { get; private set; }
    public string Value { get; private set; }

    public static PlatformID Android(string _identifier)
    {
        return new PlatformID { Platform = ePlatform.ANDROID, Value = _identifier };
    }
}
