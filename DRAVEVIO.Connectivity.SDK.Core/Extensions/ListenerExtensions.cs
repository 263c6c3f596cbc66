/*
 * Sends an event to every listener in turn. An exception from one listener is swallowed, so it
 * does not stop the others or reach the caller. The keyed overload picks one device's list and
 * does nothing when that key is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAVEVIO.Connectivity.SDK.Core.Contracts;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    internal static class ListenerExtensions
    {
        public static void DispatchEvents<TListener>(this IEnumerable<TListener> listeners, Action<TListener> eventMethod)
            where TListener : IListener
        {
            if (listeners != null)
            {
                // Iterates over a copy, so a listener may add or remove listeners during dispatch
                // without breaking the loop. The change takes effect from the next dispatch.
                foreach (var listener in listeners.ToList())
                {
                    try
                    {
                        // A null eventMethod makes the whole call a no-op.
                        eventMethod?.Invoke(listener);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// The dictionary lookup and the list dispatch share one try, so a failure in either is
        /// swallowed.
        /// </summary>
        public static void DispatchEvents<TListener, TKey>(this IDictionary<TKey, List<TListener>> listeners, TKey key, Action<TListener> eventMethod)
            where TListener : IListener
        {
            if (listeners != null && listeners.ContainsKey(key))
            {
                try
                {
                    listeners[key].DispatchEvents(eventMethod);
                }
                catch { }
            }
        }
    }
}
