/*
 * Runs the bootloader activation job through the base class's SDK job execution. When the job
 * reports success, it switches the connected device and the sensor info into DFU mode before
 * notifying the caller. The original device type and sensor type key are kept in fields so that
 * StopUseCase can put them back. Failures raised by the base class arrive through OnFail, and
 * failures reported by the job arrive through OnJobEnd; both reach the caller's fail callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Helpers;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Constants;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ActivateBootloaderMode;
using Microsoft.Extensions.Logging;
using IsolatedJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ActivateBootloaderMode.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class ActivateBootloaderModeUseCase : SdkBaseUseCase<IsolatedJob, ActivateBootloaderModeUseCase.Parameter, ActivateBootloaderModeUseCase.ICallback>, DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ActivateBootloaderMode.ICallback
    {
        /// <summary>
        /// Captured by ActivateDfuMode just before the DFU values overwrite them. They stay at
        /// their defaults until a successful job end, and DeactivateDfuMode checks them before
        /// restoring.
        /// </summary>
        private SensorTypeKey _sensorTypeKeyOriginal;
        private DeviceType _deviceTypeOriginal;

        protected override async Task ExecuteUseCaseAsync()
        { 
            await ExecuteSdkJobAsync();
        }

        protected override void StopUseCase()
        {
            base.StopUseCase();
            // The base stop runs first, then the saved types are written back. Nothing changes if
            // the device cannot be found or no originals were captured.
            DeactivateDfuMode();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnActivateBootloaderModeFail(error);
        }

        void DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ActivateBootloaderMode.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
            {
                // The switch to DFU happens before the success callback, so the caller already
                // sees the device and sensor info in DFU form.
                ActivateDfuMode();
                Callback?.OnActivateBootloaderModeSuccess();
            }
            else
            {
                Callback?.OnActivateBootloaderModeFail(message);
            }
        }

        /// <summary>
        /// Sets the sensor to DFU mode by setting the device type and the sensor type to DFU
        /// </summary>
        private void ActivateDfuMode()
        {
            // If SdkJob is null or does not know the device ID, neither the device nor the sensor
            // info is touched.
            Device device = SdkJob?.GetDevice(Parameters.SensorInfo.DeviceID);
            if (device != null)
            {
                _deviceTypeOriginal = device.DeviceType;
                device.DeviceType = DeviceConstants.DFUDeviceType;

                // The sensor type key is changed on the shared Parameters.SensorInfo object, not
                // on a copy held by this class.
                _sensorTypeKeyOriginal = Parameters.SensorInfo.SensorTypeKey;
                Parameters.SensorInfo.SensorTypeKey = SensorTypeKey.Dfu;


            }
        }

        /// <summary>
        /// Sets the sensor back to its original device type and sensor type, providing they were stored
        /// </summary>
        private void DeactivateDfuMode()
        {
            Device device = SdkJob?.GetDevice(Parameters.SensorInfo.DeviceID);

            if (device != null && _deviceTypeOriginal != null && _sensorTypeKeyOriginal != null)
            {
                device.DeviceType = _deviceTypeOriginal;
                Parameters.SensorInfo.SensorTypeKey = _sensorTypeKeyOriginal;
            }
        }

        /// <summary>
        /// Adds nothing to the job's own parameter type; it exists so callers can name the
        /// parameters through this use case.
        /// </summary>
        public class Parameter: DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ActivateBootloaderMode.Parameter
        {
            
        }

        public interface ICallback
        {
            void OnActivateBootloaderModeSuccess();
            void OnActivateBootloaderModeFail(string message);
        }
    }
}
