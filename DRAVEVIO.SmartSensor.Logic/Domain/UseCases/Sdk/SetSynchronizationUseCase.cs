/*
 * Sets a sensor's synchronization through its SDK job, after checking that the sensor type and
 * firmware support it. It reports the resulting synchronization feature or a failure message to
 * the caller.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetSynchronization;
using DRAVEVIO.SmartSensor.Logic.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class SetSynchronizationUseCase : SdkBaseUseCase<ISdkJob,
        SetSynchronizationUseCase.Parameter, SetSynchronizationUseCase.ICallback>, ICallback
    {
        public class Parameter : Sensors.Contracts.Jobs.SetSynchronization.Parameter
        {
        }

        public interface ICallback
        {
            void OnSetSynchronizationSuccess(SensorFeatureRequest synchronizationFeature);
            void OnSetSynchronizationFail(string message);
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // An unsupported type or firmware fails with a localized message, and the job never
            // runs.
            if (await IsSupportedAsync(Parameters.SensorInfo.SensorTypeKey, Parameters.SensorInfo.FirmwareVersion)) 
            {
                await ExecuteSdkJobAsync();
            }
            else
            {
                OnFail(Localization.GetString("Error_SyncSpeedNotSupported"));
            }
        }

        protected override void OnFail(string error)
        {
            Callback?.OnSetSynchronizationFail(error);
        }

        /// <summary>
        /// Makes two checks: the type must have a registered job, and then that job decides on the
        /// firmware version. The job is resolved before the first check but called only when that
        /// check passes, so a type without a job never calls into a null job.
        /// </summary>
        public async Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            var job = DependencyManager.ResolveKeyed<ISdkJob>(sensorTypeKey);

            var isSupported = IsSupported(sensorTypeKey);
            if (isSupported)
                isSupported = await job.IsSupportedAsync(sensorTypeKey, firmwareVersion);

            return isSupported;
        }

        void Sensors.Contracts.Jobs.SetSynchronization.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            if (isSuccessful)
                Callback?.OnSetSynchronizationSuccess(result?.SynchronizationFeature);
            else
                Callback?.OnSetSynchronizationFail(message);
        }
    }
}
