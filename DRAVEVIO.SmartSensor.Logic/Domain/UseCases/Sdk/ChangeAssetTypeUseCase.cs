/*
 * Runs the asset type change job and turns its outcome, or an error raised by the base class, into
 * the caller's success or fail callback.
 */
using System.Threading.Tasks;
using IsolatedJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType.ISdkJob;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class ChangeAssetTypeUseCase : SdkBaseUseCase<IsolatedJob, ChangeAssetTypeUseCase.Parameter, ChangeAssetTypeUseCase.ICallback>, DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType.ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        { 
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnChangeAssetTypeFail(error);
        }

        /// <summary>
        /// The job's message is passed to the caller only on failure; success carries no text.
        /// </summary>
        void DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful) Callback?.OnChangeAssetTypeSuccess();
            else Callback?.OnChangeAssetTypeFail(message);
        }

        /// <summary>
        /// Adds nothing to the job's parameter type.
        /// </summary>
        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType.Parameter
        {
        }

        public interface ICallback
        {
            void OnChangeAssetTypeSuccess();
            void OnChangeAssetTypeFail(string message);
        }
    }
}
