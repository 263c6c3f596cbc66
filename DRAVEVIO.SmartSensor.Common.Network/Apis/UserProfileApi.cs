/*
 * Wraps the user profile endpoints of the Refit IUserProfileApi client as IApiCall objects.
 * GetUserProfile maps the reply to an app model. SetPreferredUnitStandard converts the app
 * unit-standard enum to the DTO enum before sending. UpdateUserProfile runs as a syncable call
 * logged as an Update of the UserProfile entity. All three rely on the maps declared in
 * UserProfileApiProfile.
 */
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Mapping.Converters;
using DRAVEVIO.SmartSensor.Common.Network.Service.Apis;
using AutoMapper;

namespace DRAVEVIO.SmartSensor.Common.Network.Apis
{
    public class UserProfileApi : BaseApi<IUserProfileApi>
    {
        #region Methods

        public static IApiCall<UserProfileResponse> GetUserProfile()
        {
            return CreateApiCall(async () =>
            {
                var responseDto = await Api.GetUserProfileAsync();

                return Map<UserProfileResponse>(responseDto);
            });

        }

        public static IApiCall<bool> SetPreferredUnitStandard(MeasurementUnitStandard standard)
        {
            return CreateApiCall(async () =>
            {
                // This direction of the enum map comes from ReverseMap in the profile.
                var requestDto = Map<DRAVEVIO.DataTransferObjects.Enumerations.MeasurementUnitStandard>(standard);

                await Api.SetPreferredUnitStandardAsync(requestDto);

                return true;
            });
        }

        public static IApiCall<bool> UpdateUserProfile(UserProfileEditRequest request)
        {
            return CreateSyncableApiCall(async () =>
            {
                var requestDto = Map<UserProfileRequestDTO>(request);

                await Api.UpdateUserProfileAsync(requestDto);

                return true;
            }, new ChangeLog
            {
                Method = ChangeMethod.Update,
                Type = EntityType.UserProfile
            },
            requireNetwork: true);

        }
        #endregion

        #region Protected Methods
        protected override Profile ProvideMapProfile()
        {
            return new UserProfileApiProfile();
        }
        #endregion
    }

    internal class UserProfileApiProfile : Profile
    {
        public UserProfileApiProfile()
        {
            CreateMap<UserProfileResponseDTO, UserProfileResponse>();

            CreateMap<UserProfileEditRequest, UserProfileRequestDTO>();

            CreateMap<DRAVEVIO.SmartSensor.Common.DataModels.Requests.UserMeasurementUnitRequest, UserMeasurementUnitRequestDTO>();

            CreateMap<UserMeasurementUnitResponseDTO, UserMeasurementUnitResponse>();

            CreateMap<UserLanguageResponseDTO, UserLanguageResponse>();

            CreateMap<DRAVEVIO.DataTransferObjects.Broadcast.BroadcastMessageResponseDTO, DRAVEVIO.SmartSensor.Common.DataModels.Responses.BroadcastMessageResponse>();
            CreateMap<UserLandingPageResponseDTO, UserLandingPageResponse>();
            CreateMap<UserLandingPageRequest, UserLandingPageRequestDTO>();
            // ReverseMap adds the app-to-DTO direction, which SetPreferredUnitStandard uses.
            CreateMap<DRAVEVIO.DataTransferObjects.Enumerations.MeasurementUnitStandard, MeasurementUnitStandard>().ReverseMap();

            // Builds an edit request from a fetched profile through
            // UserProfileEditRequestConverter rather than by member matching.
            CreateMap<UserProfileResponse, UserProfileEditRequest>().ConvertUsing(new UserProfileEditRequestConverter());
        }
    }
}
