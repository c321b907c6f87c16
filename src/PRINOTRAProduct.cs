/*
 * Holds one purchasable item as the backend describes it, paired with the store product it is sold
 * as. The constructor reads id, pack count, bonus and type from backend JSON. The store product,
 * localized price and numeric price are filled in later, when the store answers, and until then
 * the getters return an empty currency code, "-" or a zero price.
 */
using VoxelBusters.NativePlugins;
using SimpleJSON;

public class PRINOTRAProduct
{
    private int id;

    private BillingProduct billingProduct;

    private Payments.TypeProduct typeProduct;

    private string localizedPrice;
    private float price;

    private int packs;
    public int bonus;

    public PRINOTRAProduct(JSONNode data)
    {
        id = int.Parse(data["id"]);
        packs = int.Parse(data["packs"]);
        bonus = data["extra"].AsInt;
        // The "tipo" number is cast directly to TypeProduct, so its values must match the enum's
        // numbers.
        typeProduct = (Payments.TypeProduct)int.Parse(data["tipo"].Value);
    }

    public void SetBillingProduct(BillingProduct newBillingProduct)
    {
        billingProduct = newBillingProduct;
    }

    public BillingProduct GetBillingProduct()
    {
        return billingProduct;
    }

    public string GetCurrencyCode()
    {
        if (billingProduct == null || billingProduct.CurrencyCode == null) { return string.Empty; }
        return billingProduct.CurrencyCode;
    }

    public Payments.TypeProduct GetTypeProduct()
    {
        return typeProduct;
    }

    public void SetLocalizedPrice(string price)
    {
        localizedPrice = price;
    }

    public string GetLocalizedPrice()
    {
        if (localizedPrice == null) { return "-"; }
        return localizedPrice;
    }

    public float Price
    {
        get { return price; }
        set { price = value; }
    }

    public int GetID() { return id; }

    public int GetPacks() { return packs; }
}
