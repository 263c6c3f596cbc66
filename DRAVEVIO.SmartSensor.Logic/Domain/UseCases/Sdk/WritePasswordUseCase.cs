/*
 * Runs the SDK job that writes a new sensor password and reports the outcome through ICallback. An
 * authentication error during the job stores a localized message and cancels the job. When the job
 * then ends unsuccessfully, that stored message is reported in place of the job's own.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WritePassword;
using System.Threading.Tasks;
using Jobs = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class WritePasswordUseCase : SdkBaseUseCase<ISdkJob, WritePasswordUseCase.Parameter, WritePasswordUseCase.ICallback>, Jobs.WritePassword.ICallback
    {
        public class Parameter : Jobs.WritePassword.Parameter { }
        public interface ICallback
        {
            void OnWritePasswordSuccess();
            void OnWritePasswordFail(string message);
        }

        private string _errorMessage;

        protected override async Task ExecuteUseCaseAsync()
        {
            // Cleared on each run so a message from an earlier authentication failure does not
            // carry into this one.
            _errorMessage = null;
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error) => Callback?.OnWritePasswordFail(error);

        void Jobs.WritePassword.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
                Callback?.OnWritePasswordSuccess();
            else
                Callback?.OnWritePasswordFail(_errorMessage ?? message);
        }

        protected override async void OnAuthError()
        {
            _errorMessage = Localization.GetString("Error_ChangePasswordAuthFail");
            await SdkJob.CancelAsync();
        }
    }
}
