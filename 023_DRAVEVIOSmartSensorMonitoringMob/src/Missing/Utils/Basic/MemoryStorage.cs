using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    /// <summary>
    /// Thread safe in-memory cache of a list of items (e.g. the assets shown in the asset list).
    /// </summary>
    public class MemoryStorage<T>
    {
        private readonly object _lock = new object();
        private List<T> _items = new List<T>();

        public IEnumerable<T> Items
        {
            get
            {
                lock (_lock) return _items.ToList();
            }
        }

        /// <summary>
        /// Adds the items to the stored ones (callers put only items not stored yet, and clear first for a full reload).
        /// </summary>
        public void Put(IEnumerable<T> items)
        {
            lock (_lock) _items.AddRange(items ?? Enumerable.Empty<T>());
        }

        public void Remove(Func<T, bool> predicate)
        {
            lock (_lock) _items.RemoveAll(p => predicate(p));
        }

        public void Clear()
        {
            lock (_lock) _items.Clear();
        }
    }
}
