using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddPlantSyncTask : SyncTaskBase
    {
        private readonly PlantRepository _plantRepository;
        private readonly ILocalization _localization;

        public AddPlantSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization,
            PlantRepository plantRepository) : base(apiInvoker, connectivity)
        {
            _plantRepository = plantRepository;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddPlant;

        protected override async Task ExecuteAsync()
        {
            var addPlant = await _plantRepository.FindAsync(a => a.UniqueID.Equals(ChangeLog.EntityId));
            if (addPlant == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            var jobName = string.Format(_localization.GetString("Sync_AddPlant"), addPlant.PlantName);
            await InvokeApiAsync(jobName, PlantApi.AddPlant(addPlant)
                .OnSuccess(async response =>
                {
                    await _plantRepository.DeleteAsync(addPlant);
                    await _plantRepository.PutAsync(response);
                }));
        }
    }
}
