// Stand-in for the maker's SDK device notifications, Hyper.Notifications: nothing is shown; keeps the scheduled
// list (seconds from now, text, title), which cancel clears.
using System.Collections.Generic;
using UnityEngine;

namespace Hyper
{
    public static class Notifications
    {
        private static readonly List<(int seconds, string text, string title)> scheduled =
            new List<(int seconds, string text, string title)>();

        static Notifications()
        {
            StandIn.OnReset += scheduled.Clear;
        }

        // Stand-in-only: the notifications scheduled and not cancelled, in order.
        public static IReadOnlyList<(int seconds, string text, string title)> Scheduled
        {
            get { return scheduled; }
        }

        public static void CreateNotification(int seconds, string text, string title)
        {
            scheduled.Add((seconds, text, title));
        }

        public static void CancelNotifications()
        {
            scheduled.Clear();
        }
    }
}
