/*
 * Runs the authentication job and passes success, failure and generated AIDs on to the caller.
 * _wrongPasskey is reset at every execution. It is set when an auth error occurs while the
 * parameters ask not to prompt for a passkey; the job is then cancelled, and OnJobEnd reports the
 * failure with that flag.
 */
using System.Threading.Tasks;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate;
using IsolatedJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.ISdkJob;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class AuthenticationUseCase : SdkBaseUseCase<IsolatedJob, AuthenticationUseCase.Parameter, AuthenticationUseCase.ICallback>, Sensors.Contracts.Jobs.Authenticate.ICallback
    {
        private bool _wrongPasskey;

        protected override async Task ExecuteUseCaseAsync()
        {
            _wrongPasskey = false;
            await ExecuteSdkJobAsync();
        }

        protected override void OnFail(string error)
        {
            // Errors arriving here are not passkey rejections, so wrongPasskey is passed as false.
            Callback?.OnAuthenticationFail(false, error);
        }

        protected override void OnAuthError()
        {
            // With the default of true, the base class's auth error handling runs unchanged.
            if (Parameters.ShowEnterPasskeyIfFails)
            {
                base.OnAuthError();
            }
            else
            {
                // The flag must be set before cancelling, because the cancelled job's OnJobEnd
                // reads it when it reports the failure.
                _wrongPasskey = true;
                SdkJob.CancelAsync();
            }
        }

        protected override void OnAidGenerated(string aid)
        {
            // The base handling runs first, and the AID is then also forwarded to the caller.
            base.OnAidGenerated(aid);
            Callback?.OnAidGenerated(aid);
        }

        public void OnJobEnd(bool isSuccessful, string message)
        {
            if (isSuccessful) Callback?.OnAuthenticationSuccess();
            else Callback?.OnAuthenticationFail(_wrongPasskey, message);
        }

        public class Parameter : DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.Parameter
        {
            public bool ShowEnterPasskeyIfFails { get; set; } = true;
        }

        public interface ICallback
        {
            void OnAuthenticationSuccess();
            void OnAuthenticationFail(bool wrongPasskey, string message);
            void OnAidGenerated(string aid);
        }
    }
}
