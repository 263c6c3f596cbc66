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
    /// Checks the stored user session at start: an expired one is renewed with its refresh token.
    /// </summary>
    public class VerifySessionUseCase : IUseCase<object, VerifySessionUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _sessionStore;

        public VerifySessionUseCase(IApiInvoker apiInvoker, ISessionStore sessionStore)
        {
            _apiInvoker = apiInvoker;
            _sessionStore = sessionStore;
        }

        public async Task ExecuteAsync(object parameter = null, ICallback callback = null)
        {
            var session = _sessionStore.AuthSession;
            // With no session or an empty token, Unauthorized is reported without a network call.
            if (string.IsNullOrEmpty(session?.AuthToken))
            {
                callback?.OnSessionVerificationFail(new ApiError { ErrorCode = ApiErrorCode.Unauthorized });
                return;
            }

            // Expiration is compared with UtcNow, so it has to be stored as UTC. A session that
            // has not expired is used as it is, without a refresh.
            if (session.Expiration > DateTime.UtcNow)
            {
                callback?.OnSessionAvailable();
                return;
            }

            var request = new RefreshTokenRequest
            {
                RefreshToken = session.RefreshToken,
                ClientId = _sessionStore.ClientId ?? LoginWithClientCredentialsUseCase.ClientId,
                DeviceUid = DeviceParameterUtils.GetDeviceUid()
            };
            await _apiInvoker.InvokeAsync(AuthApi.RefreshToken(request)
                .OnSuccess(response =>
                {
                    // The refresh response replaces the whole stored session, refresh token
                    // included.
                    _sessionStore.AuthSession = response;
                    callback?.OnSessionAvailable();
                })
                .OnFailure(error => callback?.OnSessionVerificationFail(error))
                .OnFailureHandled(error => callback?.OnSessionVerificationFail(error)));
        }

        public void Stop()
        { }

        public interface ICallback
        {
            void OnSessionAvailable();
            void OnSessionVerificationFail(ApiError error);
        }
    }
}
