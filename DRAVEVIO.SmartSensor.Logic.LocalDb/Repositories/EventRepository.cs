/*
 * Stores event log entries. On top of the generic SqlRepository operations, it answers which
 * assets have open alarms or alerts created in the last day. EventLogResponse and EventLogDb are
 * mapped in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Utils;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    public class EventRepository : SqlRepository<EventLogResponse, EventLogDb>
    {
        public async Task<IEnumerable<int>> GetAssetIdsOfRecentAlertsAlarmsAsync()
        {
            IEnumerable<int> result = null;
            // The cutoff is taken in UTC before the query runs. For example, a call at 10:00 UTC
            // counts only events created at or after 10:00 UTC the previous day.
            var oneDayAgo = DateTime.UtcNow.Subtract(TimeSpan.FromHours(24));
            await InvokeQueryAsync(connection =>
            {
                // Only events that are still open and are of type alarm or alert pass the filter;
                // closed events are excluded however recent they are.
                var events = connection.Table<EventLogDb>()
                    .Where(p => (p.EventTypeID == EventLogType.Alarms || p.EventTypeID == EventLogType.Alerts) && p.IsClosed == false && p.EventLogCreatedOn >= oneDayAgo);
                // Distinct makes an asset with several qualifying events appear only once in the
                // result.
                result = MapUtils.Map<EventLogResponse>(events)?.Select(p => p.AssetID).Distinct();
            });
            return result;
        }

        #region Overriding

        protected override Profile ProvideMapProfile()
        {
            return new EventMapProfile();
        }

        #endregion
    }

    internal class EventMapProfile : Profile
    {
        public EventMapProfile()
        {
            CreateMap<EventLogResponse, EventLogDb>().CreateMapExt(reverseMap: true);
        }
    }
}
