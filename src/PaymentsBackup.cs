using UnityEngine;
using VoxelBusters.NativePlugins;

/// <summary>
/// Keeps in PlayerPrefs the payment that is under way, so a purchase cut short is sent again on
/// the next start: the temporal reference from before the store purchase, then the store's
/// transaction until the server has taken it.
/// </summary>
public class PaymentsBackup
{
    private const string TemporalKey = "PaymentsBackup_temporal";
    private const string ReferenceKey = "PaymentsBackup_reference";
    private const string TransactionKey = "PaymentsBackup_transaction";
    private const string ProductKey = "PaymentsBackup_product";
    private const string PurchaseDataKey = "PaymentsBackup_purchaseData";

    private static PaymentsBackup instance;

    public static PaymentsBackup GetInstance()
    {
        if (instance == null)
        {
            instance = new PaymentsBackup();
        }
        return instance;
    }

    public bool HasSavedPayment()
    {
        return PlayerPrefs.HasKey(ReferenceKey);
    }

    public bool HasTemporalPaymentsToRestore()
    {
        return PlayerPrefs.HasKey(TemporalKey);
    }

    public void SaveTemporalPayment(string reference)
    {
        PlayerPrefs.SetString(TemporalKey, reference);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A transaction replayed by the store after a restart has no reference of its own: it takes
    /// the temporal one.
    /// </summary>
    public void SavePayment(BillingTransaction transaction, string reference)
    {
        PlayerPrefs.SetString(ReferenceKey, reference == null ? PlayerPrefs.GetString(TemporalKey) : reference);
        PlayerPrefs.SetString(TransactionKey, transaction.TransactionIdentifier);
        PlayerPrefs.SetString(ProductKey, transaction.ProductIdentifier);
        PlayerPrefs.SetString(PurchaseDataKey, transaction.RawPurchaseData);
        PlayerPrefs.Save();
    }

    public void DeleteTemporalPayment()
    {
        PlayerPrefs.DeleteKey(TemporalKey);
        PlayerPrefs.Save();
    }

    public void DeletePayment()
    {
        PlayerPrefs.DeleteKey(ReferenceKey);
        PlayerPrefs.DeleteKey(TransactionKey);
        PlayerPrefs.DeleteKey(ProductKey);
        PlayerPrefs.DeleteKey(PurchaseDataKey);
        PlayerPrefs.Save();
    }

    public PRINOTRATransaction GetTransactionRestored()
    {
        string sku = PlayerPrefs.GetString(ProductKey);
        return new PRINOTRATransaction(
            PlayerPrefs.GetString(ReferenceKey),
            PlayerPrefs.GetString(TransactionKey),
            sku,
            PlayerPrefs.GetString(PurchaseDataKey),
            Payments.instance.GetProductInfoBySKU(sku));
    }
}
