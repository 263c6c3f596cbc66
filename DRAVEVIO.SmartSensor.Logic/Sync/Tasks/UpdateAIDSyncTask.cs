/*
 * Sends a sensor's authentication ID to the server for the asset named by a change log entry. The
 * asset is found in the local repository. Its sensor identifier, numeric sensor type and
 * AuthenticationID are passed to SensorApi.PostSensorAID through InvokeApiAsync.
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
    public class UpdateAIDSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly ILocalization _localization;

        public UpdateAIDSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, AssetRepository assetRepository) 
            : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _localization = localization;
        }

        protected override async Task ExecuteAsync() {
            // Here ChangeLog.EntityId is compared with the asset's DeviceID, not its UniqueID.
            var asset = await _assetRepository.FindAsync(a => a.DeviceID.Equals(ChangeLog.EntityId));
            // When no local asset matches, the entry is reported done through Callback and no
            // request is made.
            if (asset == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            var jobName = _localization.GetString("Sync_UpdateAID");
            // The sensor type enum is sent as its integer value.
            await InvokeApiAsync(jobName,SensorApi.PostSensorAID(asset.Sensor.SensorIdentifier, (int)asset.SensorType, asset.AuthenticationID));
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.UpdateAID;
    }
}
