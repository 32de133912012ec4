// Stands in for the store's billing service (in-app purchases of medal packs).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// A product of the store, with the receipt of its purchase once paid.
/// </summary>
public class BillingProduct
{
    public string ProductId, Title, Price, OriginalJson, Signature;
}

/// <summary>
/// The store. It answers unpaid: purchases fail unless a test sets AnswersPaid.
/// </summary>
public static class BillingService
{
    public static bool AnswersPaid;

    public static bool IsSupported
    {
        get { return true; }
    }

    public static List<BillingProduct> GetProducts()
    {
        return new List<BillingProduct>
        {
            new BillingProduct { ProductId = "medal_100", Title = "100 Medals", Price = "120" },
            new BillingProduct { ProductId = "medal_550", Title = "550 Medals", Price = "480" },
            new BillingProduct { ProductId = "medal_1200", Title = "1200 Medals", Price = "980" },
        };
    }

    public static void Purchase(string productId, Action<BillingProduct> onPaid, Action onFailed)
    {
        BillingProduct product = GetProducts().Find(p => p.ProductId == productId);
        if (!AnswersPaid || product == null)
        {
            if (onFailed != null) onFailed();
            return;
        }
        product.OriginalJson = string.Format("{{\"orderId\":\"{0}\",\"productId\":\"{1}\",\"purchaseTime\":{2}}}",
            Guid.NewGuid().ToString("N"), productId, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
        product.Signature = Convert.ToBase64String(SHA256.HashData(Encoding.UTF8.GetBytes(product.OriginalJson)));
        if (onPaid != null) onPaid(product);
    }
}
