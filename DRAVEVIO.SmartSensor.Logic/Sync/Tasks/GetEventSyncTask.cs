/*
 * Downloads the event log for the signed-in organization and hands the server's response to the
 * local event repository. ExecuteAsync reads the organization ID from the session and builds a
 * localized job name. It then passes the API call, with an OnSuccess handler attached, to the base
 * class's InvokeApiAsync. The repository is written only from inside that handler.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetEventSyncTask : SyncTaskBase
    {
        private readonly EventRepository _eventRepository;
        private readonly ISessionStore _sessionStore;
        private readonly ILocalization _localization;

        public GetEventSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, ISessionStore sessionStore, EventRepository eventRepository) 
            : base(apiInvoker, connectivity)
        {
            _eventRepository = eventRepository;
            _sessionStore = sessionStore;
            _localization = localization;
        }

        protected override async Task ExecuteAsync()
        {
            // If the session or its OrganizationID is null, the method returns without calling the
            // API and without invoking Callback.
            if (_sessionStore.AuthSession?.OrganizationID == null) return;

            var orgId = _sessionStore.AuthSession?.OrganizationID;
            var jobName = _localization.GetString("Sync_GetEvents");

            // The request asks for every event log type, using EventLogType.All, for this one
            // organization.
            await InvokeApiAsync(jobName, EventLogApi.GetEventLogs(Common.DataModels.Enums.EventLogType.All, organizationId: orgId)
                .OnSuccess(async response =>
                {
                     await _eventRepository.PutAfterCleanAsync(response);
                }));
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.GetEvents;
    }
}
