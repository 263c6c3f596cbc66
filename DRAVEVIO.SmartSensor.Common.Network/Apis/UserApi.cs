/*
 * Wraps the user and organization endpoints of the Refit IUserApi client as IApiCall objects. Each
 * method builds a delegate that maps any app request model to its DTO with the inherited Map
 * helper, awaits the matching client call and maps the DTO reply back to an app response. Calls
 * whose reply has no body return true once the await completes. Mapping relies on the profile from
 * ProvideMapProfile. DownloadEula differs: it reads a fixed document address through
 * WebClientUtils instead of the Refit client.
 */
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using Microsoft.Azure.Storage.Blob;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using AutoMapper;
using DRAVEVIO.SmartSensor.Common.Network.Utils;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class UserApi : BaseApi<IUserApi>
    {
        #region Methods

        public static IApiCall<UserOrganizationResponse> CreateOrganization(UserOrganizationRequest request)
        {
            return CreateApiCall(async () =>
            {
                var requestDto = Map<UserOrganizationRequestDTO>(request);

                var responseDto = await Api.CreateOrganizationAsync(requestDto);

                return Map<UserOrganizationResponse>(responseDto);
            });
        }

        /// <summary>
        /// Sends no arguments, so the call carries no organization or user identifier; true means
        /// the request finished without throwing.
        /// </summary>
        public static IApiCall<bool> DeleteUserFromOrganization()
        {
            return CreateApiCall(async () =>
            {

                await Api.DeleteUserFromOrganizationAsync();

                return true;
            });
        }

        /// <summary>
        /// Takes a reference request rather than the organization request used by
        /// CreateOrganization and JoinOrganizationViaName.
        /// </summary>
        public static IApiCall<UserOrganizationResponse> JoinOrganizationViaEmail(UserOrganizationReferenceRequest request)
        {
            return CreateApiCall(async () =>
            {
                var requestDto = Map<UserOrganizationReferenceRequestDTO>(request);

                var responseDto = await Api.JoinOrganizationViaEmailAsync(requestDto);

                return Map<UserOrganizationResponse>(responseDto);
            });
        }

        public static IApiCall<bool> DeleteUser()
        {
            return CreateApiCall(async () =>
            {
                await Api.DeleteAccountAsync();

                return true;
            });
        }

        /// <summary>
        /// Shares its request DTO with CreateOrganization; only the client method, and so the
        /// endpoint, differs.
        /// </summary>
        public static IApiCall<UserOrganizationResponse> JoinOrganizationViaName(UserOrganizationRequest request)
        {
            return CreateApiCall(async () =>
            {
                var requestDto = Map<UserOrganizationRequestDTO>(request);

                var responseDto = await Api.JoinOrganizationViaNameAsync(requestDto);

                return Map<UserOrganizationResponse>(responseDto);
            });
        }

        /// <summary>
        /// Sends no request body; the reply is mapped like the other organization calls.
        /// </summary>
        public static IApiCall<UserOrganizationResponse> JoinPrivateOrganization()
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.JoinPrivateOrganizationAsync();
                return Map<UserOrganizationResponse>(responseDto);
            });
        }

        public static IApiCall<UserOrganizationResponse> ConvertPrivateOrganization(UserOrganizationRequest request)
        {
            return CreateApiCall(async () =>
            {
                var requestDto = Map<UserOrganizationRequestDTO>(request);

                var responseDto = await Api.ConvertPrivateOrganizationAsync(requestDto);

                return Map<UserOrganizationResponse>(responseDto);
            });
        }

        /// <summary>
        /// AutoMapper maps the list item by item with the organization response map, so an empty
        /// reply gives an empty list.
        /// </summary>
        public static IApiCall<List<UserOrganizationResponse>> GetOrganizationHistory()
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetOrganizationHistoryAsync();
                return Map<List<UserOrganizationResponse>>(responseDto);
            });            
        }

        public static IApiCall<UserResponse> GetCurrentUser()
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetUserAsync(string.Empty);
                return Map<UserResponse>(responseDto);
            });

        }

        public static IApiCall<byte[]> DownloadEula()
        {
            return CreateApiCall(async () =>
            {
                // Returns the raw bytes of the downloaded file; no AutoMapper mapping is involved.
                return await WebClientUtils.GetContentAsync("https://docs.example/public/eula/end-user-license-agreement.pdf");
            });
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Supplies the AutoMapper profile that every Map call in this class relies on.
        /// </summary>
        protected override Profile ProvideMapProfile()
        {
            return new UserApiProfile();
        }
        #endregion

    }
}
