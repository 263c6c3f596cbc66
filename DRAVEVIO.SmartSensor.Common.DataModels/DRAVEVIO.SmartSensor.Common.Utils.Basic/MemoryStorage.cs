using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    /// <summary>
    /// Thread safe in-memory cache of a list of items (e.g. the assets shown in the asset list), one item per UniqueID.
    /// </summary>
    public class MemoryStorage<T> where T : IAssetImageSet
    {
        private readonly object _lock = new object();
        private List<T> _items = new List<T>();

        public IEnumerable<T> Items
        {
            get
            {
                // Returns a copy, so callers can enumerate it while other threads change the list.
                lock (_lock) return _items.ToList();
            }
        }

        /// <summary>
        /// Stores the items: an item takes the place of the stored one of the same UniqueID (a full reload puts them all again), the others are added.
        /// </summary>
        public void Put(IEnumerable<T> items)
        {
            // Materialized before locking, because the list is queried once per stored item. Null
            // puts nothing.
            var put = items?.ToList() ?? new List<T>();
            lock (_lock)
            {
                // If the given items repeat a UniqueID among themselves, all of them are added.
                _items.RemoveAll(p => put.Any(i => i.UniqueID == p.UniqueID));
                _items.AddRange(put);
            }
        }

        public void Remove(Func<T, bool> predicate)
        {
            // The predicate runs while the lock is held.
            lock (_lock) _items.RemoveAll(p => predicate(p));
        }

        public void Clear()
        {
            lock (_lock) _items.Clear();
        }
    }
}
