// Stand-in for Ultimate Mobile's billing (UM_InAppPurchaseManager): connects at once and never
// reaches a store. Every purchase answers unpaid (not successful) unless a test sets
// TestPurchasesPaid. The answer comes on the next frame, as a store's answer comes later: the
// game subscribes to OnPurchaseFinished right after calling Purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppPurchaseManager
{
    /// <summary>
    /// Test switch: true makes every purchase answer paid. False by default: nothing is ever paid
    /// unless a test asks for it.
    /// </summary>
    public static bool TestPurchasesPaid = false;

    private static UM_InAppPurchaseManager client;

    public static UM_InAppPurchaseManager Client
    {
        get
        {
            if (client == null)
            {
                client = new UM_InAppPurchaseManager();
            }
            return client;
        }
    }

    public event Action<UM_PurchaseResult> OnPurchaseFinished;

    private bool connected;

    /// <summary>
    /// Product ids asked for so far, oldest first.
    /// </summary>
    public readonly List<string> Requested = new List<string>();

    public bool IsConnected
    {
        get { return connected; }
    }

    public void Connect()
    {
        connected = true;
        Debug.Log("Billing: connected");
    }

    /// <summary>
    /// Asks for the product; OnPurchaseFinished answers on the next frame.
    /// </summary>
    public void Purchase(string productId)
    {
        Requested.Add(productId);
        UM_PurchaseResult result = new UM_PurchaseResult(new UM_InAppProduct(productId), TestPurchasesPaid);
        Debug.Log("Billing: purchase of '" + productId + "' " + (result.isSuccess ? "paid" : "not paid"));
        UM_ServiceRunner.Later(delegate
        {
            if (OnPurchaseFinished != null)
            {
                OnPurchaseFinished(result);
            }
        });
    }
}
