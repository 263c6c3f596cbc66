/*
 * Keeps the sync queue of change-log entries and adds a fixed set of "Get" entries for master
 * data. Writers add, remove and test entries under a lock on the client list. Readers call
 * GetChangeLogs, which returns a fresh combined list. Client entries come first and the six master
 * Get entries last, so those master entries are returned on every call.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public class ChangeLogStore
    {
        /// <summary>
        /// Client-side changes queued for sync. Add, AddRange, Remove and Contains lock on this
        /// list itself.
        /// </summary>
        private readonly List<ChangeLog> _changeLogs;
        /// <summary>
        /// Built once in the constructor and never changed afterwards. It holds one Get entry each
        /// for client config data, asset groups, asset types, plants, assets and events.
        /// </summary>
        private readonly List<ChangeLog> _masterChangeLogs;

        public ChangeLogStore()
        {
            _changeLogs = new List<ChangeLog>();
            _masterChangeLogs = new List<ChangeLog>()
                {
                    new ChangeLog
                    {
                        Type = Common.DataModels.EntityType.ClientConfigData,
                        Method = Common.DataModels.Enums.ChangeMethod.Get
                    },
                    new ChangeLog
                    {
                        Type = Common.DataModels.EntityType.AssetGroup,
                        Method = Common.DataModels.Enums.ChangeMethod.Get
                    },
                    new ChangeLog
                    {
                        Type = Common.DataModels.EntityType.AssetType,
                        Method = Common.DataModels.Enums.ChangeMethod.Get
                    },
                    new ChangeLog
                    {
                        Type = Common.DataModels.EntityType.Plant,
                        Method = Common.DataModels.Enums.ChangeMethod.Get
                    },
                    new ChangeLog
                    {
                        Type = Common.DataModels.EntityType.Asset,
                        Method = Common.DataModels.Enums.ChangeMethod.Get
                    },
                    new ChangeLog
                    {
                        Type = Common.DataModels.EntityType.Event,
                        Method = Common.DataModels.Enums.ChangeMethod.Get
                    }
                };
        }

        /// <summary>
        /// Copies into a new list, so callers can change the result without touching the store.
        /// With two queued client entries, the result has eight items: the two client entries, then
        /// the six master entries in constructor order.
        /// </summary>
        public List<ChangeLog> GetChangeLogs()
        {
            List<ChangeLog> list = new List<ChangeLog>();
            list.AddRange(_changeLogs);
            list.AddRange(_masterChangeLogs);
            return list;
        }

        public void AddRange(IEnumerable<ChangeLog> items)
        {
            lock (_changeLogs)
            {
                _changeLogs.AddRange(items);
            }
        }

        public void Add(ChangeLog item)
        {
            lock (_changeLogs)
            {
                _changeLogs.Add(item);
            }
        }

        public void Remove(ChangeLog item)
        {
            lock (_changeLogs)
            {
                _changeLogs.Remove(item);
            }
        }

        public bool Contains(ChangeLog item)
        {
            lock (_changeLogs)
            {
                return _changeLogs.Contains(item);
            }
        }
    }
}
