/*
 * Fetches the plant list for the signed-in organization and stores the response in the local plant
 * repository. The request goes through the base class's InvokeApiAsync under a localized job name.
 * PutAfterCleanAsync runs only inside the OnSuccess handler, so this task writes nothing locally
 * unless that handler is called.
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
    public class GetPlantSyncTask : SyncTaskBase
    {
        private readonly PlantRepository _plantRepository;
        private readonly ISessionStore _sessionStore;
        private readonly ILocalization _localization;

        public GetPlantSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, ISessionStore sessionStore, PlantRepository plantRepository)
            : base(apiInvoker, connectivity)
        {
            _plantRepository = plantRepository;
            _sessionStore = sessionStore;
            _localization = localization;
        }

        protected override async Task ExecuteAsync()
        {
            // With no session or no OrganizationID, the task ends here, with no API call and no
            // Callback notification.
            if (_sessionStore.AuthSession?.OrganizationID == null) return;

            var orgId = _sessionStore.AuthSession?.OrganizationID;
            var jobName = _localization.GetString("Sync_GetPlants");

            await InvokeApiAsync(jobName, PlantApi.GetPlantList(orgId)
                .OnSuccess(async response =>
                {
                    await _plantRepository.PutAfterCleanAsync(response);
                }));
        }

        /// <summary>
        /// Id links this task to ChangeLogTaskId.GetPlant.
        /// </summary>
        public override ChangeLogTaskId Id => ChangeLogTaskId.GetPlant;
    }
}
