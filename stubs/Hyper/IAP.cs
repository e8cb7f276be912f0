// Stand-in for the maker's SDK billing, Hyper.IAP: answers unpaid, so every purchase's result is false, unless a
// test's own SetPaid(true) lets purchases succeed.
using System;
using UnityEngine;

namespace Hyper
{
    public static class IAP
    {
        private static bool paid;

        static IAP()
        {
            StandIn.OnReset += () =>
            {
                paid = false;
                LastProduct = null;
            };
        }

        // Stand-in-only: the last product asked for (the game's IAP_Product), null before any.
        public static Enum LastProduct { get; private set; }

        // Stand-in-only: purchases from now on are paid (or not).
        public static void SetPaid(bool isPaid)
        {
            paid = isPaid;
        }

        // Paid: onResult(true). Unpaid: onResult(false), then onFailed.
        public static void PurchaseProduct(Enum product, Action<bool> onResult, Action onFailed = null)
        {
            LastProduct = product;

            if (onResult != null)
            {
                onResult(paid);
            }
            if (!paid && onFailed != null)
            {
                onFailed();
            }
        }
    }
}
