using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    public static class EnumerableUtils
    {
        public static void Foreach<T>(this IEnumerable<T> items, Action<T> action)
        {
            if (items == null) return;
            // Runs over a copy, so the action may add to or remove from the source collection.
            // Null items does nothing.
            foreach (var item in items.ToList())
                action(item);
        }

        public static int Remove<T>(this ICollection<T> items, Func<T, bool> predicate)
        {
            // Matches are collected first, because removing while enumerating the collection would
            // throw.
            var toRemove = items.Where(predicate).ToList();
            foreach (var item in toRemove)
                items.Remove(item);
            return toRemove.Count;
        }

        /// <summary>
        /// A null sequence on either side counts as empty.
        /// </summary>
        public static IEnumerable<T> Concat<T>(IEnumerable<T> first, IEnumerable<T> second) =>
            (first ?? Enumerable.Empty<T>()).Concat(second ?? Enumerable.Empty<T>());

        public static TValue ValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) =>
            dictionary != null && dictionary.TryGetValue(key, out TValue value) ? value : default;

        public static void AddAll<T>(this ICollection<T> target, IEnumerable<T> items)
        {
            foreach (var item in items ?? Enumerable.Empty<T>())
                target.Add(item);
        }
    }
}
