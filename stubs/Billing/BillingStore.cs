// Stand-in for the app store's billing service: no store is reached, and every purchase is
// answered as not paid. Only a test's own call to Answer can give a paid answer.
using System;
using UnityEngine;

public static class BillingStore
{
    /// <summary>The SKU and whether it is paid.</summary>
    public static event Action<string, bool> PurchaseAnswered;

    public static void Purchase(string sku)
    {
        Debug.Log("Billing: purchase " + sku);
        Answer(sku, false);
    }

    public static void Answer(string sku, bool paid)
    {
        Debug.Log("Billing: " + sku + (paid ? " paid" : " not paid"));
        if (PurchaseAnswered != null) PurchaseAnswered(sku, paid);
    }
}
