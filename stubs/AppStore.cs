// Stand-in for the app store (UnityEngine.Purchasing): a small catalogue; a purchase goes through only when a test paid for it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class AppStore
    {
        private static readonly Dictionary<string, string> prices = new Dictionary<string, string>
        {
            ["pack_1"] = "$0.99",
            ["pack_2"] = "$4.99",
            ["pack_7"] = "$2.99",
            ["pack_8"] = "$9.99",
        };
        private static readonly List<string> owned = new List<string>();
        private static bool paid;

        public static string GetPrice(string productId) => productId != null && prices.TryGetValue(productId, out string price) ? price : "";
        public static bool IsOwned(string productId) => owned.Contains(productId);

        // Test side: lets the next purchase succeed.
        public static void PayNextPurchase() => paid = true;

        public static void Purchase(string productId, bool consumable, Action<bool> onDone)
        {
            bool success = paid;
            paid = false;
            if (success && !consumable && !owned.Contains(productId))
                owned.Add(productId);
            onDone?.Invoke(success);
        }

        // Calls back for each owned non-consumable.
        public static void Restore(Action<string> onRestored)
        {
            foreach (string productId in owned.ToArray())
                onRestored?.Invoke(productId);
        }

        internal static void Reset()
        {
            owned.Clear();
            paid = false;
        }
    }
}
