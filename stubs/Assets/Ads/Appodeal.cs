// Stand-in for the Appodeal Unity plugin (AppodealAds.Unity.Api.Appodeal): purchases the game
// reports are kept in a list, not sent.
using System.Collections.Generic;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        /// <summary>
        /// One entry per tracked purchase: amount and currency code.
        /// </summary>
        public static readonly List<KeyValuePair<double, string>> TrackedPurchases = new List<KeyValuePair<double, string>>();

        public static void trackInAppPurchase(double amount, string currency)
        {
            TrackedPurchases.Add(new KeyValuePair<double, string>(amount, currency));
            Debug.Log("Appodeal: purchase tracked, " + amount + " " + currency);
        }
    }
}
