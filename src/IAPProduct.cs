using OnePF;

/// <summary>
/// A store product as the billing query gave it. A SKU the query has not given yet is an empty
/// product.
/// </summary>
public class IAPProduct
{
    public string Sku = string.Empty;
    public string Price = string.Empty;
    public string PriceValue = string.Empty;
    public string CurrencyCode = string.Empty;

    public IAPProduct()
    {
    }

    public IAPProduct(SkuDetails details)
    {
        Sku = details.Sku;
        Price = details.Price;
        PriceValue = details.PriceValue;
        CurrencyCode = details.CurrencyCode;
    }

    /// <summary>
    /// The price as the store shows it, else the plain price with its currency code.
    /// </summary>
    public string GetPriceLabel()
    {
        if (Price != string.Empty)
            return Price;
        return (PriceValue + " " + CurrencyCode).Trim();
    }
}
