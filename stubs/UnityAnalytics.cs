// Stand-in for Unity Analytics: every call is written to the debug log.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Cloud.Analytics
{
    public static class UnityAnalytics
    {
        public static void StartSDK(string appId) { Debug.Log("UnityAnalytics.StartSDK(" + appId + ")"); }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("UnityAnalytics.CustomEvent(" + customEventName + ", " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + ")");
        }

        public static void Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            // The call is only logged and the receipt and signature are dropped, whereas Unity
            // Analytics sends the transaction.
            Debug.Log("UnityAnalytics.Transaction(" + productId + ", " + amount.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", " + currency + ")");
        }
    }
}
