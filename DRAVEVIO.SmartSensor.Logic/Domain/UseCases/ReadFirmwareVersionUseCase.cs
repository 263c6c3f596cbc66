/*
 * Reads a sensor's firmware version through the SDK job. The job's OnEnd outcome is passed to the
 * caller's Callback as either the version string or the failure message.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ReadFirmwareVersionUseCase : SdkBaseUseCase<ISdkJob, ReadFirmwareVersionUseCase.Parameter, ReadFirmwareVersionUseCase.ICallback>, Sensors.Contracts.Jobs.ReadFirmwareVersion.ICallback, ISdkJobCallback
    {
        public class Parameter : Sensors.Contracts.Jobs.ReadFirmwareVersion.Parameter { }

        public interface ICallback
        {
            void OnFirmwareVersionReadSuccess(string firmwareVersion);

            void OnFirmwareVersionReadFail(string message);
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        /// <summary>
        /// Failures from the base use case reach the same fail callback as a failed job.
        /// </summary>
        protected override void OnFail(string error)
        {
            Callback?.OnFirmwareVersionReadFail(error);
        }

        void Sensors.Contracts.Jobs.ReadFirmwareVersion.ICallback.OnEnd(bool isSuccessful, string message, string firmwareVersion)
        {
            // The version is forwarded without checks, so a successful job with a null version
            // still reports success.
            if (isSuccessful)
                Callback?.OnFirmwareVersionReadSuccess(firmwareVersion);
            else
                Callback?.OnFirmwareVersionReadFail(message);
        }
    }
}
