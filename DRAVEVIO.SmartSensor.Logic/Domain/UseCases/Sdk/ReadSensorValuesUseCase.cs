/*
 * Reads sensor values through the SDK job that the base class resolves. It passes either the read
 * result or a failure message to the caller's callback.
 */
using System.Threading.Tasks;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadSensorValues;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class ReadSensorValuesUseCase : SdkBaseUseCase<ISdkJob, ReadSensorValuesUseCase.Parameter, ReadSensorValuesUseCase.ICallback>,
        ICallback
    {
        public class Parameter : Sensors.Contracts.Jobs.ReadSensorValues.Parameter
        {
        }

        public interface ICallback
        {
            void OnReadSensorValuesSuccess(Result result);
            void OnReadSensorValuesFail(string message);
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        /// <summary>
        /// Base-class failures, such as an unsupported sensor type or a Bluetooth error, reach the
        /// caller through the same fail callback as a failed job.
        /// </summary>
        protected override void OnFail(string error)
        {
            Callback?.OnReadSensorValuesFail(error);
        }

        void Sensors.Contracts.Jobs.ReadSensorValues.ICallback.OnJobEnd(bool isSuccessful, string message, Result result)
        {
            if (isSuccessful)
                Callback?.OnReadSensorValuesSuccess(result);
            else
                Callback?.OnReadSensorValuesFail(message);
        }

        /// <summary>
        /// Status updates are ignored, and only the job's end is reported.
        /// </summary>
        void Sensors.Contracts.Jobs.ReadSensorValues.ICallback.OnStatusChanged(string status)
        {
        }
    }
}
