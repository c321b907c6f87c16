using System.Globalization;
using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// A store purchase as the server checks it: the payment reference it handed out before the
/// purchase, the store's transaction and the product bought.
/// </summary>
public class PRINOTRATransaction
{
    public string reference;
    public string transactionIdentifier;
    public string productIdentifier;
    public string rawPurchaseData;
    public int productId;
    public float price;
    public string currencyCode;

    public PRINOTRATransaction(BillingTransaction transaction, PRINOTRAProduct product, string reference)
        : this(reference, transaction.TransactionIdentifier, transaction.ProductIdentifier, transaction.RawPurchaseData, product)
    {
    }

    /// <summary>
    /// product may be null for a purchase restored before the products were loaded.
    /// </summary>
    public PRINOTRATransaction(string reference, string transactionIdentifier, string productIdentifier, string rawPurchaseData, PRINOTRAProduct product)
    {
        this.reference = reference;
        this.transactionIdentifier = transactionIdentifier;
        this.productIdentifier = productIdentifier;
        this.rawPurchaseData = rawPurchaseData;
        if (product != null)
        {
            productId = product.GetID();
            price = product.Price;
            currencyCode = product.GetCurrencyCode();
        }
    }

    public void SetFormVariables(WWWForm form)
    {
        form.AddField("referencia", reference);
        form.AddField("transactionId", transactionIdentifier);
        form.AddField("productId", productIdentifier);
        form.AddField("purchaseData", rawPurchaseData);
        form.AddField("idProduct", productId);
        form.AddField("price", price.ToString(CultureInfo.InvariantCulture));
        form.AddField("currency", currencyCode);
    }
}
