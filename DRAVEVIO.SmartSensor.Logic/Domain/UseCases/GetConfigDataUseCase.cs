/*
 * Refreshes the locally cached configuration by starting five API requests at once. Each request
 * that succeeds replaces the contents of its repository through PutAfterCleanAsync, and each one
 * that fails writes its error into the shared _error field. The run counts as successful only when
 * no request recorded an error. Only then is the ConfigurationDate stamp written and
 * OnGetConfigSuccess raised; otherwise the callback receives the stored error. Data saved by the
 * requests that succeeded stays in place even when the run as a whole fails.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class GetConfigDataUseCase : IUseCase<string, GetConfigDataUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ILocalStorage _localStorage;
        private readonly ILocalization _localization;
        private readonly PackageDropRepository _packageDropRepo;
        private readonly FirmwareDetailsRepository _firmwareDetailsRepo;
        private readonly MeasurementUnitRepository _measurementUnitRepo;
        private readonly UserProfileRepository _userProfileRepo;
        private readonly OrganizationHistoryRepository _organizationHistoryRepo;

        /// <summary>
        /// Holds a single error for all five requests of a run, so when several fail, each
        /// OnFailure handler overwrites it and only one error reaches the callback.
        /// </summary>
        private ApiError _error;

        public GetConfigDataUseCase(IApiInvoker apiInvoker,
            ILocalStorage localStorage,
            ILocalization localization,
            PackageDropRepository packageDropRepository,
            FirmwareDetailsRepository firmwareDetailsRepository,
            MeasurementUnitRepository measurementUnitRepository,
            UserProfileRepository userProfileRepository,
            OrganizationHistoryRepository organizationHistoryRepository)
        {
            _apiInvoker = apiInvoker;
            _localStorage = localStorage;
            _localization = localization;
            _packageDropRepo = packageDropRepository;
            _firmwareDetailsRepo = firmwareDetailsRepository;
            _measurementUnitRepo = measurementUnitRepository;
            _userProfileRepo = userProfileRepository;
            _organizationHistoryRepo = organizationHistoryRepository;
        }

        public async Task ExecuteAsync(string input = null, ICallback callback = null)
        {
            // Reset on every run so that an error from an earlier execution cannot mark this one
            // as failed.
            _error = null;

            // The requests run concurrently, and a failure in one does not cancel the others, so
            // the cache can end up partly refreshed.
            await Task.WhenAll
            (
                GetPackageDropAsync(),
                GetAllFirmwareDetailsAsync(),
                GetUserProfileAsync(),
                GetUserMeasurementUnitsAsync(),
                GetOrganizationHistoryAsync()
            );

            if (_error == null)
            {
                // Written only when all five requests succeed, so this stamp records the last
                // complete refresh.
                _localStorage.PutData("ConfigurationDate", DateTime.UtcNow);
                callback?.OnGetConfigSuccess();
            }
            else
            {
                callback?.OnGetConfigFail(_error);
            }
        }

        public void Stop()
        { }

        /// <summary>
        /// Only OnFailure is registered on these requests, so for them only failures that reach
        /// OnFailure count against the run.
        /// </summary>
        private Task GetPackageDropAsync()
        {
            return _apiInvoker.InvokeAsync(AssetTypeApi.GetPackageDrop()
                               .OnSuccess(async (packageDrop) =>
                               {
                                   await _packageDropRepo.PutAfterCleanAsync(packageDrop);
                               })
                               .OnFailure((e) => _error = e));
        }

        private async Task GetAllFirmwareDetailsAsync()
        {
            await _apiInvoker.InvokeAsync(FirmwareApi.GetAllFirmwareDetails()
                                           .OnSuccess(async (firmwares) =>
                                           {
                                               // A null or empty firmware response skips the write
                                               // entirely, so the previously cached firmware
                                               // details stay as they were.
                                               if (firmwares != null && firmwares.Any())
                                               {
                                                   // Removes duplicates by FirmwareID and keeps the
                                                   // first occurrence. Example: IDs [7, 7, 9] produce
                                                   // two entries, the first 7 and the 9.
                                                   var uniqueFirmwares = firmwares.GroupBy(p => p.FirmwareID).Select(g => g.First()).ToList();
                                                   await _firmwareDetailsRepo.PutAfterCleanAsync(uniqueFirmwares);
                                               }
                                           })
                                           .OnFailure((e) => _error = e));
        }

        private Task GetUserProfileAsync()
        {
            return _apiInvoker.InvokeAsync(UserProfileApi.GetUserProfile()
                                          .OnSuccess(async (userProfile) =>
                                          {
                                              await SaveUserProfileAsync(userProfile);
                                          })
                                          .OnFailure((e) => _error = e));
        }

        private Task GetUserMeasurementUnitsAsync()
        {
            return _apiInvoker.InvokeAsync(MeasurementApi.GetUserMeasurementUnits()
                                          .OnSuccess(async (measurementUnitGroups) =>
                                          {
                                              await _measurementUnitRepo.PutAfterCleanAsync(measurementUnitGroups);
                                          })
                                          .OnFailure((e) => _error = e));
        }

        private Task GetOrganizationHistoryAsync()
        {
            return _apiInvoker.InvokeAsync(UserApi.GetOrganizationHistory()
                                          .OnSuccess(async (organizationHistory) =>
                                          {
                                              await _organizationHistoryRepo.PutAfterCleanAsync(organizationHistory);
                                          })
                                          .OnFailure((e) => _error = e));
        }

        /// <summary>
        /// The profile is stored first, then its language is reconciled with the device. A
        /// non-empty server language that differs from the stored preference wins: the UI language
        /// switches, LanguageChanged is set to true and the preference is overwritten. Example:
        /// local "en" and remote "de" lead to ChangeLanguage("de"). When the remote language is
        /// null or empty, the local preference is kept.
        /// </summary>
        private async Task SaveUserProfileAsync(UserProfileResponse userProfile)
        {
            await _userProfileRepo.PutAfterCleanAsync(userProfile);
            var localLanguage = _localStorage.GetData<string>("PreferredLanguage");
            var remoteLanguage = userProfile?.UserLanguage?.LanguageCode;
            if (!string.IsNullOrEmpty(remoteLanguage) && localLanguage != remoteLanguage)
            {
                _localization.ChangeLanguage(remoteLanguage);
                _localStorage.PutData("LanguageChanged", true);
                _localStorage.PutData("PreferredLanguage", remoteLanguage);
            }
        }

        #region Callback Interface
        public interface ICallback
        {
            void OnGetConfigSuccess();
            void OnGetConfigFail(ApiError error);
        }
        #endregion
    }
}
