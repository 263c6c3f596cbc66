using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests.Auth;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    /// <summary>
    /// Implementation of IApi
    /// </summary>
    public class AuthApi : BaseApi<IAuthApi>
    {
        /// <summary>
        /// Creates call to refresh user's IDP access token (JWT)
        /// </summary>
        /// <param name="request">Request object that will be validated</param>
        /// <returns>IApiCall object</returns>
        public static IApiCall<LoginResponse> RefreshToken(RefreshTokenRequest request)
        {
            // A refresh goes through the same bearer login endpoint as every login overload. Only
            // the request type differs, and that type picks the converter in AuthApiProfile that
            // builds the OAuth2 body.
            return LoginBearer(request);
        }

        /// <summary>
        /// Creates call to login to SmartSensor API using client credentials
        /// </summary>
        /// <param name="request">Request object that will be validated</param>
        /// <returns>IApiCall object</returns>
        public static IApiCall<LoginResponse> Login(LoginClientCredentialsRequest request)
        {
            // Client credentials take the same bearer path as the other overloads. AuthApiProfile
            // must hold a map from LoginClientCredentialsRequest to OAuth2LoginRequestDTO.
            return LoginBearer(request);
        }

        /// <summary>
        /// Creates call to login to SmartSensor API using api key
        /// </summary>
        /// <param name="request">Request object that will be validated</param>
        /// <returns>IApiCall object</returns>
        public static IApiCall<LoginResponse> Login(LoginApiKeyRequest request)
        {
            return LoginBearer(request);
        }

        /// <summary>
        /// Creates call to login to SmartSensor API using access id token
        /// </summary>
        /// <param name="request">Request model</param>
        /// <returns>clis api call object</returns>
        public static IApiCall<LoginResponse> Login(LoginIdTokenRequest request)
        {
            return LoginBearer(request);
        }

        /// <summary>
        /// Creates call to get server of api in UTC when obtainign token
        /// </summary>
        /// <returns>clis api call object</returns>
        public static IApiCall<UTCTimeStampResponse> GetUTCTime()
        {
            // The request is wrapped in a delegate handed to CreateApiCall rather than awaited
            // here.
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetUTCTimeAsync();
                return Map<UTCTimeStampResponse>(responseDto);
            });
        }

        /// <summary>
        /// Generic method to make bearer login to the api
        /// </summary>
        /// <typeparam name="TRequest">LoginBearerRequestBase child model type</typeparam>
        /// <param name="loginRequest">http login bearer request model</param>
        /// <returns>Http api call object</returns>
        private static IApiCall<LoginResponse> LoginBearer<TRequest>(TRequest loginRequest)
            where TRequest : LoginRequestBase
        {
            return CreateApiCall(async () =>
            {
                // Every LoginRequestBase subtype used here needs its own map to
                // OAuth2LoginRequestDTO in AuthApiProfile. A new subtype without one fails at this
                // mapping step.
                var requestDto = Map<OAuth2LoginRequestDTO>(loginRequest);
                var responseDto = await Api.LoginBearerAsync(requestDto);
                return Map<LoginResponse>(responseDto);
            });
        }

        /// <summary>
        /// Specifies mapping profile for current API
        /// </summary>
        /// <returns></returns>
        protected override Profile ProvideMapProfile()
        {
            // The maps used by Map in this class come only from this profile.
            return new AuthApiProfile();
        }
    }
}
