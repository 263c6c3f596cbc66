/*
 * Uploads one event log that was created on the device. The change log carries the local event id
 * as its entity id and the owning asset's unique id as its parameter. Both records must still
 * exist locally; otherwise the entry is reported done and no request is sent. The request copies
 * the event's description, type and subtype together with the asset's server id. A successful
 * response is stored back in the event repository.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddEventSyncTask : SyncTaskBase
    {
        private readonly EventRepository _eventRepository;
        private readonly AssetRepository _assetRepository;
        private readonly ILocalization _localization;

        public AddEventSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, 
            EventRepository eventRepository, AssetRepository assetRepository)
            : base(apiInvoker, connectivity)
        {
            _eventRepository = eventRepository;
            _assetRepository = assetRepository;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddEvent;

        protected override async Task ExecuteAsync()
        {
            // The entity id is text, so it is turned into a number before it can be matched
            // against EventLogId.
            var eventLogId = ParseUtils.ParseLong(ChangeLog.EntityId);
            var addEventLog = await _eventRepository.FindAsync(a => a.EventLogId == eventLogId);
            if (addEventLog == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            var assetUniqueId = ChangeLog.Parameter as string;
            var asset = await _assetRepository.FindAsync(p => p.UniqueID.Equals(assetUniqueId));

            // Without the owning asset there is no server AssetID to attach, so the entry is
            // closed as done.
            if (asset == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            var jobName = string.Format(_localization.GetString("Sync_AddEvent"), addEventLog.EventLogSubtypeDisplayName);
            // The payload reuses the response type as the request body, filled only with the
            // fields the server needs to create the event.
            var request = new EventLogResponse()
            {
                AssetID = asset.AssetID,
                EventDescription = addEventLog.EventDescription,
                EventLogSubtypeID = addEventLog.EventLogSubtypeID,
                EventTypeID = addEventLog.EventTypeID,
            };
            // The sync result is not checked here; on success, the response returned by the server
            // is put into the event repository.
            await InvokeApiAsync<EventLogResponse>(jobName, EventLogApi.AddEvent(request, assetUniqueId).OnSuccess(async response =>
            {
                await _eventRepository.PutAsync(response);
            }));
        }
    }
}
