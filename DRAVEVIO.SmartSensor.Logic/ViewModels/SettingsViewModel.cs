/*
 * Loads and saves the user's settings page: one metric/imperial toggle per measurement-unit group,
 * the interface language and the picture-size choice. OnCreate shows progress while
 * InitSettingsAsync reads the unit groups and the user profile and builds the Settings rows and
 * the language list. Changes are written back by SaveSettings, which stores the language locally,
 * switches localization and sends one profile edit request. SaveSettings runs from OnStop, or from
 * OnBackRequested when the language changed. _isSaved keeps OnStop from sending a second request
 * after the back path has already saved.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class SettingsViewModel : PageBaseViewModel
    {
        private readonly MeasurementUnitRepository _measurementUnitRepo;
        private readonly UserProfileRepository _userProfileRepo;
        private readonly UpdateProfileUseCase _updateProfileUseCase;
        private readonly DeleteUserUseCase _deleteUserUseCase;

        /// <summary>
        /// Captured when the languages are built, so OnBackRequested can tell whether the user
        /// picked a different language.
        /// </summary>
        private IMenuItemModel _initialLanguage;
        /// <summary>
        /// Set false when the settings are loaded and true at the start of SaveSettings.
        /// </summary>
        private bool _isSaved;

        public ObservableCollection<SettingsItemModel> Settings { get; }

        public MenuItemModel SelectedLanguage
        {
            get => Get<MenuItemModel>();
            set => Set(value);
        }

        public IList<MenuItemModel> Languages
        {
            get => Get<List<MenuItemModel>>();
            set => Set(value);
        }

        public bool UseHighResolutionPicture
        {
            get => Get<bool>();
            set => Set(value);
        }

        public SettingsViewModel(UpdateProfileUseCase updateProfileUseCase, 
            DeleteUserUseCase deleteUserUseCase, 
            MeasurementUnitRepository measurementUnitRepository,
            UserProfileRepository userProfileRepository) : base(false)
        {
            _updateProfileUseCase = updateProfileUseCase;
            _deleteUserUseCase = deleteUserUseCase;
            _measurementUnitRepo = measurementUnitRepository;
            _userProfileRepo = userProfileRepository;

            Settings = new ObservableCollection<SettingsItemModel>();

            CreateCommand(CmdDeleteAccountAsync);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // Progress stays visible until the unit groups and profile have been read and the rows
            // built.
            await Popup.ShowProgressAsync();
            await InitSettingsAsync();
            await Popup.HideProgressAsync();
        }

        public override void OnStop()
        {
            base.OnStop();
            if (!_isSaved) SaveSettings();
        }

        public override void OnBackRequested()
        {
            // The comparison yields false only when the selected language and its UniqueId are
            // non-null and differ from the initial one. A null selection makes the expression
            // null, so the user simply goes back. On a change the user is not sent back; the asset
            // list page is opened as the new root.
            if (SelectedLanguage?.UniqueId?.Equals(_initialLanguage?.UniqueId) == false)
            {
                SaveSettings();
                Navigation.GoPageAsRootAsync<IAssetListPage>();
            }
            else
            {
                Navigation.GoBackAsync();
            }
        }

        private async Task InitSettingsAsync()
        {
            // Rows already present mean the page was loaded before, so loading is skipped to avoid
            // duplicate rows.
            if (Settings.Any()) return;
            _isSaved = false;

            var measurementGroups = await _measurementUnitRepo.GetAllAsync();
            UserProfileResponse userProfile = await _userProfileRepo.GetUserProfileAsync();
            var currentSettings = userProfile?.UserMeasurementUnits;
            InitLanguages(userProfile?.UserLanguage?.LanguageCode);
            // The profile stores the inverse flag. With no profile, or no value, high resolution
            // is shown as on.
            UseHighResolutionPicture = !(userProfile?.UseReducedSizeForPictures ?? false);

            // Language and picture settings are already set here, so a missing unit list only
            // leaves the unit rows empty.
            if (currentSettings == null || measurementGroups == null) return;
            foreach (var group in measurementGroups)
            {
                // Groups the user has no stored setting for are skipped entirely.
                var setting = currentSettings.FirstOrDefault(p => p.MeasurementUnitGroupID == group.MeasurementUnitGroupID);
                if (setting == null) continue;
                if (group.MeasurementUnits != null)
                {
                    var metricSymbol = group.MeasurementUnits.FirstOrDefault(p => p.MeasurementUnitStandard == Common.DataModels.Enums.MeasurementUnitStandard.Metric)?.MeasurementUnitSymbol;
                    var imperialSymbol = group.MeasurementUnits.FirstOrDefault(p => p.MeasurementUnitStandard == Common.DataModels.Enums.MeasurementUnitStandard.Imperial)?.MeasurementUnitSymbol;
                    // A row is added only when the group has both a metric and an imperial symbol
                    // and they differ. A group whose two symbols are the same has nothing to
                    // toggle and is left out.
                    if (metricSymbol != imperialSymbol && metricSymbol != null && imperialSymbol != null)
                    {
                        // Used only when the localization lookup returns null. In debug mode a
                        // missing translation shows as "---" instead of the server name.
                        string defaultName = Configuration.IsDebugMode ? "---" : setting.MeasurementUnitGroupName;
                        Settings.Add(new SettingsItemModel
                        {
                            MeasurementUnitID = setting.MeasurementUnitGroupID,
                            MeasurementUnitName = Localization.GetString($"MeasurementUnit_{setting.MeasurementUnitGroupID}") ?? defaultName,
                            MeasurementUnitMetric = metricSymbol,
                            MeasurementUnitImperial = imperialSymbol,
                            IsImperialSelected = setting.MeasurementUnitStandard != Common.DataModels.Enums.MeasurementUnitStandard.Metric
                        });
                    }
                }
            }
        }

        private void InitLanguages(string currentLanguageCode)
        {
            // Ordering by the bool `UniqueId != "en"` puts false first, so English leads and the
            // rest follow by label. For example, codes de, en and fr give English, then the other
            // two sorted by their localized labels.
            Languages = Configuration.SupportedLanguages.Select(p => new MenuItemModel(Localization.GetString($"Language_{p}"), p))
                .OrderBy(p => p.UniqueId != "en")
                .ThenBy(p => p.Label)
                .ToList();
            // With at least one language, the separator lands right after the first entry: English
            // when it is supported.
            Languages.Insert(1, MenuItemModel.CreateSeparator());
            // The match is case-insensitive. If no entry matches the profile's code,
            // SelectedLanguage is null, and a later SaveSettings sends nothing.
            SelectedLanguage = Languages?.FirstOrDefault(p => p.UniqueId?.Equals(currentLanguageCode, StringComparison.OrdinalIgnoreCase) ?? false);
            _initialLanguage = SelectedLanguage;
        }

        /// <summary>
        /// Flagged as saved before anything else. When no language is selected, neither the
        /// language nor the unit choices are sent.
        /// </summary>
        private async void SaveSettings()
        {
            _isSaved = true;
            var selectedLanguageCode = SelectedLanguage?.UniqueId;
            if (selectedLanguageCode != null)
            {
                // The chosen code is kept locally under "PreferredLanguage" and applied
                // immediately, before the server update.
                LocalStorage.PutData("PreferredLanguage", selectedLanguageCode);
                Localization.ChangeLanguage(selectedLanguageCode);
                var request = new UserProfileEditRequest
                {
                    UserMeasurementUnits = Settings.Select(p => new UserMeasurementUnitRequest
                    {
                        MeasurementUnitGroupID = p.MeasurementUnitID,
                        MeasurementUnitSymbol = p.IsImperialSelected ? p.MeasurementUnitImperial : p.MeasurementUnitMetric,
                        MeasurementUnitStandard = p.IsImperialSelected ? Common.DataModels.Enums.MeasurementUnitStandard.Imperial : Common.DataModels.Enums.MeasurementUnitStandard.Metric,
                    }).ToList(),
                    SelectedLanguageCode = selectedLanguageCode,
                    UseReducedSizeForPictures = !UseHighResolutionPicture
                };
                await _updateProfileUseCase.ExecuteAsync(request);
            }
        }

        /// <summary>
        /// Deletion is left entirely to the use case; this view model does nothing afterwards.
        /// </summary>
        private async Task CmdDeleteAccountAsync()
        {
            await _deleteUserUseCase.ExecuteAsync();
        }
    }
}
