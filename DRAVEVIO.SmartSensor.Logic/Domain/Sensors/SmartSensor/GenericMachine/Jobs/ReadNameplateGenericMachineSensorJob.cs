/*
 * Connects to a generic machine sensor, authenticates, writes the time and reads the firmware
 * version into a result. Each step runs only if the one before it succeeded. A successful end is
 * signalled only once a non-empty firmware version has been read, and `OnEnd` then hands the
 * result to the callback.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using ReadNameplate = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.GenericMachine.Jobs
{
    public class ReadNameplateGenericMachineSensorJob : SdkJobGenericMachineBase<ReadNameplate.Parameter, ReadNameplate.ICallback>, ReadNameplate.ISdkJob
    {
        /// <summary>
        /// Recreated on each execution and read by `OnEnd`, so it holds only this run's firmware
        /// version.
        /// </summary>
        private ReadNameplate.Result _result;

        public ReadNameplateGenericMachineSensorJob(ILocalization localization, IPopupManager poup)
            : base(localization, poup)
        {

        }

        protected override async Task ExecuteJobAsync(ReadNameplate.Parameter parameter, ReadNameplate.ICallback callback = null)
        {
            _result = new ReadNameplate.Result();

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // The firmware is read only after the time write succeeds.
                    if (await WriteTimeAsync())
                    {
                        _result.FirmwareVersion = await ReadFirmwareAsync();

                        // A null or empty firmware version means `EndAsync(true)` is not called,
                        // so success is never reported without a version.
                        if (!string.IsNullOrEmpty(_result.FirmwareVersion))
                        {
                            await EndAsync(true);
                        }
                    }
                }
            }
        }

        protected override void OnStatusChanged(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // The second argument is always passed as false by this job.
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }
}
