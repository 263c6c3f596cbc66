/*
 * Reads a smart sensor's raw data over a device session and turns the bytes into a job result.
 * Each run opens the device by its ID, authenticates, and reads the raw bytes while reporting
 * progress as whole percentages. It ends the job as successful only when bytes came back. The
 * disconnect, connection-failure and timeout handlers set a flag. When the job ends, that flag,
 * the bytes and the success state all go to the raw data factory.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Mappers.RawData;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Base.Jobs
{
    public class RetrieveRawDataSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        private readonly RawDataFactoryBase _rawDataFactory;
        
        /// <summary>
        /// The last percentage sent to the callback. It starts at 0, so a first reading of 0%
        /// raises no progress event.
        /// </summary>
        private int _lastProgress = 0;
        private byte[] _result;
        /// <summary>
        /// Set by the disconnect, connection-failure and timeout overrides below, and passed to the
        /// raw data factory in OnEnd along with the success state.
        /// </summary>
        private bool _connectionError;

        public RetrieveRawDataSmartSensorJob(
            ILocalization localization,
            IPopupManager popup,
            RawDataFactoryBase rawDataFactory,
            SmartSensorBaseCommands commands = null)
            : base(localization, popup, commands)
        {
            _rawDataFactory = rawDataFactory;
        }
        
        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Cleared at the start of each run so that a connection error from an earlier run does
            // not reach this run's result.
            _connectionError = false;
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // Stays null until the read returns bytes. It is handed to the factory in
                    // OnEnd even when null.
                    _result = await ReadRawDataAsync();
                    if (_result != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        public override void OnReadRawDataProgress(int current, int total)
        {
            // Example: current 37 of total 200 gives 0.185 * 100 = 18.5, truncated to 18. The
            // callback fires only when the value differs from the last one sent.
            int progress = (int)((double)current / total * 100);
            if (progress != _lastProgress)
            {
                Callback?.OnReadRawDataProgress(progress);
                _lastProgress = progress;
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        public override void OnDeviceDisconnected(Connectivity.SDK.Core.Model.Device device)
        {
            _connectionError = true;
            base.OnDeviceDisconnected(device);
        }

        public override void OnDeviceConnectionFailed(Connectivity.SDK.Core.Model.Device device)
        {
            _connectionError = true;
            base.OnDeviceConnectionFailed(device);
        }

        protected override void OnConnectionTimeout()
        {
            _connectionError = true;
            base.OnConnectionTimeout();
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // Results stays null when the job parameter has no RequestParameters.
            var rawDataParameters = new RawDataCollectionRequestsModel
            {
                Results = Parameter.RequestParameters?.Results
            };

            // Parameter.Asset must be an AssetSensorResponse, or this cast throws.
            var rawData = _rawDataFactory.BuildRawDataResult(
                (AssetSensorResponse) Parameter.Asset,
                isSuccessful,
                _connectionError,
                _result,
                rawDataParameters);
            
            // A null factory result is passed on as a null job result rather than as an empty one.
            Callback?.OnJobEnd(isSuccessful, message, rawData == null ? null : new Contracts.Jobs.RetrieveRawData.Result
            {
                RawDataStatus = rawData.RawDataStatus,
                RawDataValue = rawData.RawDataValue
            });
        }
    }
}
