using System;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Network;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Signs the user in at the identity provider and exchanges the id token for the cloud session, which is stored.
    /// </summary>
    public class LoginUseCase : IUseCase<LoginUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;
        private readonly IAuthenticationService _authenticationService;

        public LoginUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore, IAuthenticationService authenticationService)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
            _authenticationService = authenticationService;
        }

        /// <summary>
        /// A failure of the sign-in itself arrives as the exception, and an API failure as the API
        /// error, both through OnLoginFail.
        /// </summary>
        public async Task ExecuteAsync(ICallback callback = null)
        {
            string idToken;
            try
            {
                idToken = await _authenticationService.LoginAsync();
            }
            catch (Exception ex)
            {
                callback?.OnLoginFail(ex);
                return;
            }

            // These are stored before the cloud call, so they remain set even if the login request
            // fails.
            _sessionStore.OidcToken = idToken;
            _sessionStore.EmailAddress = AuthenticationService.GetEmail(idToken);
            _sessionStore.ClientId = LoginWithClientCredentialsUseCase.ClientId;

            var request = new LoginIdTokenRequest
            {
                IdToken = idToken,
                ClientId = LoginWithClientCredentialsUseCase.ClientId,
                DeviceUid = DeviceParameterUtils.GetDeviceUid()
            };
            await _apiInvoker.InvokeAsync(AuthApi.Login(request)
                .OnSuccess(response =>
                {
                    // The session is stored before the callback, so the success handler already
                    // sees it.
                    _sessionStore.AuthSession = response;
                    callback?.OnLoginSuccess();
                })
                .OnFailure(error => callback?.OnLoginFail(error)));
        }

        /// <summary>
        /// Nothing to cancel.
        /// </summary>
        public void Stop()
        { }

        public interface ICallback
        {
            void OnLoginSuccess();
            void OnLoginFail(object error);
        }
    }
}
