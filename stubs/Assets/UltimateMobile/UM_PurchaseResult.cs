// Stand-in for Ultimate Mobile's billing answer (UM_PurchaseResult) and product (UM_InAppProduct):
// the fields the game reads.
public class UM_PurchaseResult
{
    public readonly bool isSuccess;
    public readonly UM_InAppProduct product;

    public UM_PurchaseResult(UM_InAppProduct product, bool isSuccess)
    {
        this.product = product;
        this.isSuccess = isSuccess;
    }
}

public class UM_InAppProduct
{
    /// <summary>
    /// No store gives prices here: every product is listed at 0.99 USD.
    /// </summary>
    public float ActualPriceValue = 0.99f;
    public string CurrencyCode = "USD";

    public UM_InAppProduct(string id)
    {
    }
}
