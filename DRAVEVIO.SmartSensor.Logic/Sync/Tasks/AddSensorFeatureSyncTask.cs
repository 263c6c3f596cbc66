/*
 * Uploads the pending sensor feature request stored locally for the sensor whose id is the change
 * log's entity id. It deletes that local record only after the server call reports success. The
 * asset lookup serves only to give the job a readable name.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddSensorFeatureSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly SensorFeatureRepository _sensorFeatureRepository;
        private readonly ILocalization _localization;

        public AddSensorFeatureSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, AssetRepository assetRepository, SensorFeatureRepository sensorFeatureRepository)
            : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _sensorFeatureRepository = sensorFeatureRepository;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddSensorFeature;

        protected override async Task ExecuteAsync()
        {
            // Both lookups match the same ChangeLog.EntityId, one against the asset's DeviceID and
            // the other against the request's SensorIdentifier.
            var asset = await _assetRepository.FindAsync(p => p.DeviceID == ChangeLog.EntityId);
            var featureRequest = await _sensorFeatureRepository.FindAsync(p => p.SensorIdentifier == ChangeLog.EntityId);

            // With nothing stored to send, the job is reported done without any API call.
            if (featureRequest == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            // Falls back to the sensor identifier when no asset with that device id exists
            // locally.
            var jobName = string.Format(_localization.GetString("Sync_AddSensorFeature"), asset?.AssetName ?? featureRequest.SensorIdentifier);
            var result = await InvokeApiAsync(jobName, SensorApi.PostSensorFeatures(featureRequest));
            // On any other result the request stays stored.
            if (result == SyncResult.Success)
            {
                await _sensorFeatureRepository.DeleteAsync(featureRequest);
            }

        }
    }
}
