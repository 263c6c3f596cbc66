/*
 * Applies a network configuration to a sensor through its SDK job. It reports either success or a
 * failure message with the job's commissioned flag to the caller.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Resources;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetNetworkConfiguration;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class SetNetworkConfigurationUseCase : SdkBaseUseCase<ISdkJob,
        SetNetworkConfigurationUseCase.Parameter, SetNetworkConfigurationUseCase.ICallback>, ICallback
    {
        public class Parameter : Sensors.Contracts.Jobs.SetNetworkConfiguration.Parameter
        {
        }

        public interface ICallback
        {
            void OnSetNetworkConfigSuccess();
            void OnSetNetworkConfigFailed(string message, bool isCommissioned);
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            // Failures raised by the base class pass isCommissioned as false, since no job result
            // exists for them.
            Callback?.OnSetNetworkConfigFailed(error, false);
        }

        /// <summary>
        /// The commissioned flag reaches the caller only on failure.
        /// </summary>
        void Sensors.Contracts.Jobs.SetNetworkConfiguration.ICallback.OnEnd(bool isSuccessful, bool isCommissioned, string message)
        {
            if (isSuccessful)
                Callback?.OnSetNetworkConfigSuccess();
            else
                Callback?.OnSetNetworkConfigFailed(message, isCommissioned);
        }
    }
}
