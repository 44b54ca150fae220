// Stand-in for the Prime31 Google in-app billing plug-in: GoogleIAB, GoogleIABManager and GooglePurchase.
using System;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId, orderId, signature;
    }

    public static class GoogleIAB
    {
        // No store here, so every purchase answers unpaid and grants nothing.
        public static void purchaseProduct(string sku)
        {
            GoogleIABManager.Fail("unpaid: " + sku);
        }
    }

    public static class GoogleIABManager
    {
        static int orders;

        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string> purchaseFailedEvent;

        internal static void Fail(string message)
        {
            if (purchaseFailedEvent != null) purchaseFailedEvent(message);
        }

        // Host side only (no game code calls it): the store reports a paid purchase.
        public static GooglePurchase SimulatePaidPurchase(string productId)
        {
            GooglePurchase purchase = new GooglePurchase { productId = productId, orderId = "order." + (++orders), signature = "signature" };
            if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
            return purchase;
        }
    }
}
