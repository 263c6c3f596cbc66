/*
 * Posts the measurement data collected for one asset to the server and removes it locally once the
 * upload succeeds. The change log's entity id is the asset unique id. It is used to find both the
 * pending measurement data and the asset, and if either is missing the entry is reported done.
 */
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddMeasurementSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly MeasurementDataRepository _measurementDataRepository;
        private readonly ILocalization _localization;

        public AddMeasurementSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization, 
            AssetRepository assetRepository, MeasurementDataRepository measurementDataRepository)
            : base(apiInvoker, connectivity)
        {
            _assetRepository = assetRepository;
            _measurementDataRepository = measurementDataRepository;
            _localization = localization;
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.AddMeasurement;

        protected override async Task ExecuteAsync()
        {
            var measurementData = await _measurementDataRepository.FindAsync(a => a.AssetUniqueID.Equals(ChangeLog.EntityId));
            var measurementAsset = await _assetRepository.FindAsync(a => a.UniqueID.Equals(ChangeLog.EntityId));

            if (measurementData == null || measurementAsset == null)
            {
                Callback?.OnSyncJobDone(ChangeLog);
                return;
            }

            // The measurement data is found locally by asset unique id, so the server's AssetID is
            // copied onto it from the asset before posting.
            measurementData.AssetID = measurementAsset.AssetID;
            var jobName = string.Format(_localization.GetString("Sync_AddMeasurements"), measurementAsset.AssetName);
            var result = await InvokeApiAsync<bool>(jobName, MeasurementApi.PostMeasurementDataLoad(measurementData));
            // Deleting only on Success keeps the local data for any other result, so it is not
            // lost when the upload does not go through.
            if (result == SyncResult.Success) await _measurementDataRepository.DeleteAsync(measurementData);
        }
    }
}
