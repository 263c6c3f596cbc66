/*
 * Applies a profile edit. The first locally stored profile is merged with the request, and the
 * request goes to the API only when that merge finds a change. After the API succeeds, the merged
 * profile replaces the stored one before the success callback runs. If no profile is stored or the
 * request is null, nothing is sent and no callback is invoked.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class UpdateProfileUseCase : IUseCase<UserProfileEditRequest, UpdateProfileUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnUpdateSuccess();
            void OnUpdateFail();
            void OnProfileDidNotChange();
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly ILocalization _localization;
        private readonly UserProfileRepository _userProfileRepo;

        public UpdateProfileUseCase(IApiInvoker apiInvoker, ILocalization localization,
            UserProfileRepository userProfileRepository)
        {
            _apiInvoker = apiInvoker;
            _localization = localization;
            _userProfileRepo = userProfileRepository;
        }

        public async Task ExecuteAsync(UserProfileEditRequest request, ICallback callback = null)
        {
            IEnumerable<UserProfileResponse> userProfiles = await _userProfileRepo.GetAllAsync();
            // Only the first stored profile is used; any others are ignored.
            UserProfileResponse userProfile = userProfiles?.FirstOrDefault();

            if (userProfile != null && request != null)
            {
                // The stored profile is changed in place, so it differs from the repository's copy
                // until the API call succeeds.
                UserProfileResponse updatedProfile = GetUpdatedProfileOrDefault(userProfile, request);

                if (updatedProfile != null)
                {
                    await _apiInvoker.InvokeAsync(
                        UserProfileApi
                            .UpdateUserProfile(request)
                            .OnSuccess(async (response) =>
                            {
                                // Storing before the callback lets listeners read the updated
                                // local profile.
                                await _userProfileRepo.PutAfterCleanAsync(updatedProfile);
                                callback?.OnUpdateSuccess();
                            })
                            .OnFailure((apiError) => { callback?.OnUpdateFail(); })
                    );
                }
                else
                {
                    callback?.OnProfileDidNotChange();
                }
            }
        }

        public void Stop()
        {
        }

        /// <summary>
        /// Copies each differing field from the request onto existedProfile, then returns that same
        /// object, or null if nothing differed.
        /// </summary>
        private UserProfileResponse GetUpdatedProfileOrDefault(UserProfileResponse existedProfile,
            UserProfileEditRequest updateRequest)
        {
            bool hasChanged = false;

            foreach (UserMeasurementUnitResponse existedSetting in existedProfile.UserMeasurementUnits)
            {
                // Unit groups in the request with no matching stored group are ignored, so they
                // are neither added nor counted as a change.
                UserMeasurementUnitRequest newSetting = updateRequest.UserMeasurementUnits.FirstOrDefault(p =>
                    p.MeasurementUnitGroupID == existedSetting.MeasurementUnitGroupID);

                if (newSetting != null)
                {
                    // A symbol change alone counts as no change; the symbol is copied only when
                    // the standard differs.
                    if (newSetting.MeasurementUnitStandard != existedSetting.MeasurementUnitStandard)
                    {
                        hasChanged = true;
                        existedSetting.MeasurementUnitStandard = newSetting.MeasurementUnitStandard;
                        existedSetting.MeasurementUnitSymbol = newSetting.MeasurementUnitSymbol;
                    }
                }
            }

            // A missing stored language always counts as a change. string.Equals is
            // case-sensitive, so "de" against "DE" is treated as a new language.
            if (existedProfile.UserLanguage == null ||
                !existedProfile.UserLanguage.LanguageCode.Equals(updateRequest.SelectedLanguageCode))
            {
                hasChanged = true;
                var languageCode = updateRequest.SelectedLanguageCode;
                existedProfile.UserLanguage = new UserLanguageResponse
                {
                    LanguageCode = languageCode,
                    LanguageName = _localization.GetString("Language_" + languageCode)
                };
            }

            // A null request value means "leave unchanged". Stored true with request null:
            // GetValueOrDefault gives false, which differs, but the null check blocks the update.
            // Stored true with request false counts as a change.
            if (existedProfile.UseReducedSizeForPictures !=
                updateRequest.UseReducedSizeForPictures.GetValueOrDefault() &&
                updateRequest.UseReducedSizeForPictures != null)
            {
                hasChanged = true;
                existedProfile.UseReducedSizeForPictures = updateRequest.UseReducedSizeForPictures.Value;
            }

            // Null tells ExecuteAsync to skip the API call and report no change.
            UserProfileResponse result = hasChanged ? existedProfile : null;
            return result;
        }
    }
}
