/*
 * When a change log entry carries a SensorInformation parameter, sends that sensor's pass key to
 * the server. The sensor's DeviceID, numeric sensor type and AuthenticationPassKey are passed to
 * SensorApi.RestoreSensorPassKey through InvokeApiAsync.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class UpdatePasswordSyncTask : SyncTaskBase
    {
        private readonly ILocalization _localization;

        public UpdatePasswordSyncTask(IApiInvoker apiInvoker, IConnectivityManager connectivity, ILocalization localization) : base(apiInvoker, connectivity)
        {
            _localization = localization;
        }

        protected override async Task ExecuteAsync()
        {
            // For any other parameter type, the method returns without sending a request and
            // without invoking Callback.
            if (ChangeLog.Parameter is SensorInformation sensorInformation)
            {
                var jobName = _localization.GetString("Sync_UpdatePasskey");

                // The sensor type is taken from SensorTypeKey and sent as an integer.
                await  InvokeApiAsync(jobName, SensorApi.RestoreSensorPassKey(sensorInformation.DeviceID, (int)sensorInformation.SensorTypeKey.SensorType, sensorInformation.AuthenticationPassKey));
            }
        }

        public override ChangeLogTaskId Id => ChangeLogTaskId.UpdatePasskey;
    }
}
