/// <summary>
/// One store product as IAPStore delivers it; after a purchase it carries the Android receipt
/// (original JSON and signature) the server checks.
/// </summary>
public class ProductInfos
{
    public string ProductID;
    public string ProductName;
    public string ProductPrice;
    public string Android_OriginJSON;
    public string Android_Signature;
}
