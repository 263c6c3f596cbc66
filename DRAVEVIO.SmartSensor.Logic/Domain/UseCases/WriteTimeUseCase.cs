/*
 * Runs the SDK job that writes the time to a sensor and reports the outcome through two
 * parameterless callbacks. Base-class failures and an unsuccessful job end both lead to
 * OnWriteTimeFail.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Infrastructure.Entity;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class WriteTimeUseCase : SdkBaseUseCase<ISdkJob,
        WriteTimeUseCase.Parameter,
        WriteTimeUseCase.ICallback>,
        DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime.ICallback
    {
        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnWriteTimeFail();
        }

        /// <summary>
        /// The job's message is dropped, so callers learn only whether the write succeeded.
        /// </summary>
        void DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
                Callback?.OnWriteTimeSuccess();
            else
                Callback?.OnWriteTimeFail();
        }

        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime.Parameter
        {
        }

        public interface ICallback
        {
            void OnWriteTimeFail();
            void OnWriteTimeSuccess();
        }
    }
}
