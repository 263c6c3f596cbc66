/*
 * Runs the SDK disconnect job and turns its end result into the caller's success or fail callback.
 * Any failure, from the job or from the base class, reaches OnDisconnectFail. With no callback
 * set, outcomes are dropped.
 */
using System.Threading.Tasks;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Disconnect;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
	public class DisconnectUseCase : SdkBaseUseCase<ISdkJob, DisconnectUseCase.Parameter, DisconnectUseCase.ICallback>, ICallback
	{
        protected override async Task ExecuteUseCaseAsync()
        {
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            Callback?.OnDisconnectFail(error);
        }

        /// <summary>
        /// The message is forwarded only on failure; on success it is ignored.
        /// </summary>
        void Sensors.Contracts.Jobs.Disconnect.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful)
                Callback?.OnDisconnectSuccess();
            else
                Callback?.OnDisconnectFail(message);
        }

        public class Parameter : Sensors.Contracts.Jobs.Disconnect.Parameter
        {
        }

        public interface ICallback
        {
            void OnDisconnectSuccess();
            void OnDisconnectFail(string message);
        }
    }
}
