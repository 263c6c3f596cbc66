/*
 * Runs a shock-detection job on a sensor, but only after checking that the sensor type and
 * firmware version offer the "ShockDetection" feature. It reports its outcome to the caller as a
 * ShockDetection.Result. Both the unsupported case and the end of the job go through
 * DispatchResult, so the caller only needs OnShockDetectionResult.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Utils;
using ShockDetection = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ShockDetectionUseCase :
        SdkBaseUseCase<ShockDetection.ISdkJob, ShockDetectionUseCase.Parameter, ShockDetectionUseCase.ICallback>,
        ShockDetection.ICallback

    {
        public class Parameter: ShockDetection.Parameter
        {
        } 
        
        public interface ICallback
        {
            void OnShockDetectionResult(ShockDetection.Result result);
        }
        
        protected override async Task ExecuteUseCaseAsync()
        {
            if (await IsShockDetectionSupportedAsync())
            {
                await ExecuteSdkJobAsync();
            }
            else
            {
                // An unsupported sensor is not reported as an error text; OnFail turns it into a
                // result whose status is NotSupported.
                OnFail(string.Empty);
            }
        }

        /// <summary>
        /// The error text is dropped, so any failure routed here reaches the caller as a
        /// NotSupported result with no message.
        /// </summary>
        protected override void OnFail(string error)
        {
            var result = new ShockDetection.Result { Status = ShockDetection.ResultStatus.NotSupported };
            DispatchResult(result);
        }
        
        // ShockDetection.ICallback
        void ShockDetection.ICallback.OnJobEnd(bool isSuccessful, string message, ShockDetection.Result result)
        {
            // The job's result is forwarded as it is, without looking at isSuccessful or message,
            // so the result's own Status has to carry the outcome.
            DispatchResult(result);
        }
        
        private void DispatchResult(ShockDetection.Result result)
        {
            Callback?.OnShockDetectionResult(result);
        }

        private async Task<bool> IsShockDetectionSupportedAsync()
        {
            var sensorType = Parameters.SensorInfo.SensorTypeKey.SensorType;
            var firmwareVersion = Parameters.FirmwareVersion;

            return await SensorFeatureUtils.HasFeatureAsync(sensorType, firmwareVersion, "ShockDetection");
        }
    }
}
