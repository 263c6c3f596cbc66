using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Signs the app (not a user) in to the cloud, as calls made before a user session need; a live user session is enough.
    /// </summary>
    public class LoginWithClientCredentialsUseCase : IUseCase<LoginWithClientCredentialsUseCase.ICallback>
    {
        /// <summary>
        /// Also used by LoginUseCase, so both logins present the same client.
        /// </summary>
        public const string ClientId = "smartsensor-app";
        public const string Scope = "api";

        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;

        public LoginWithClientCredentialsUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
        }

        /// <summary>
        /// callback may be null; the login then runs without reporting.
        /// </summary>
        public async Task ExecuteAsync(ICallback callback = null)
        {
            var session = _sessionStore.AuthSession;
            // Any unexpired session, user or app, is reused and no request is made. The comparison
            // uses UtcNow, so Expiration must be in UTC.
            if (session != null && session.Expiration > DateTime.UtcNow)
            {
                callback?.OnLoginSuccess();
                return;
            }

            var request = new LoginClientCredentialsRequest
            {
                ClientId = ClientId,
                ClientSecret = Environment.GetEnvironmentVariable("SMARTSENSOR_CLIENT_SECRET"),
                Scope = Scope,
                DeviceUid = DeviceParameterUtils.GetDeviceUid()
            };
            await _apiInvoker.InvokeAsync(AuthApi.Login(request)
                .OnSuccess(response => callback?.OnLoginSuccess())
                .OnFailure(error => callback?.OnLoginFail(error)));
        }

        public void Stop()
        { }

        public interface ICallback
        {
            void OnLoginSuccess();
            void OnLoginFail(ApiError error);
        }
    }
}
