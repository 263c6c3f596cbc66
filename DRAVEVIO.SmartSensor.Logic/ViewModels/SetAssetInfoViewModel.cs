/*
 * Drives a commissioning screen that collects an asset's name, serial number, description,
 * picture, asset group and plant or site. It then passes the filled-in CommissioningParameters to
 * one of two nested scenario classes, chosen by the scenario key. OnCreate reads the parameters
 * from navigation data and resolves the sensor-type options. It then fills the entries and
 * dropdowns. OnStart picks up results that child pages (add plant, barcode scan) left in parameter
 * objects this view model kept a reference to. Done copies the entries into the shared parameters,
 * first creates a backend plant when the chosen site has no unique ID, and then calls the
 * scenario's Complete. The add scenario continues to mounting, nameplate or direct asset creation;
 * the edit scenario sends an edit request and goes back.
 */
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.SmartSensor.Common.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Apis;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Model.ScreenBasics;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Plugin.Geolocator.Abstractions;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using AssetUtilsLogic = DRAVEVIO.SmartSensor.Logic.Utils.AssetUtils;
namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Implements the add-plant callback itself so that AddSiteAsPlantAsync can pass this and
    /// resume the flow in OnAddPlantSuccess or OnAddPlantError.
    /// </summary>
    public class SetAssetInfoViewModel :
    CompositePageBaseViewModel<CommissioningScenario, ISetAssetInfoScenario>,
    AddPlantUseCase.ICallback
    {
        private readonly Contracts.Platform.IPlatformFeatures _platformFeatures;
        private readonly PlantRepository _plantRepo;
        private readonly PackageDropRepository _packageDropRepo;
        private readonly AssetGroupRepository _assetGroupRepo;
        private readonly AddPlantUseCase _addPlantUseCase;
        /// <summary>
        /// Navigation data shared with the scenarios. DoneAsync writes the entries into it, and the
        /// same object is handed on to the mounting or nameplate page.
        /// </summary>
        private CommissioningParameters _parameters;
        private IEnumerable<PlantResponse> _localPlantsAndSites; // all local plants and nearby sites from backend (associated to a SPM user, such as the ones created via the WM Web app)
        private IEnumerable<PlantResponse> _nearbySites; // here we keep the sites nearby from the backend as this may not change while wandering
        /// <summary>
        /// Created on the first picture-page visit and reused afterwards, so later visits see
        /// earlier results. AddAssetWithoutSetNameplate reads its UnsavedPicturesResult, which is
        /// null if the picture page was never opened.
        /// </summary>
        private AssetPictureParameters _pictureParameters;
        /// <summary>
        /// Set just before navigating to the add-plant page; OnStart checks its AddedPlantUniqueId
        /// on return. InitializePlantListAsync then selects that plant and clears this field so the
        /// result is applied once.
        /// </summary>
        private AddPlantParameters _addPlantParameters;
        /// <summary>
        /// Non-null while a scan is pending, which also stops CmdReadAssetSerialNoQrCodeAsync from
        /// opening a second scan page. HandleQRCode resets it.
        /// </summary>
        private BarcodeScanParameters _barcodeScanParameters;
        /// <summary>
        /// Resolved by the sensor type key; supplies the flags that decide whether the serial
        /// number and add-plant controls are shown.
        /// </summary>
        private ISensorCommissioning _sensorCommissioning;

        public List<IMenuItemModel> PlantList { get => Get<List<IMenuItemModel>>(nameof(PlantList)); set => Set(value, nameof(PlantList)); }
        public string AssetName { get => Get<string>(nameof(AssetName)); set => Set(value, nameof(AssetName)); }
        /// <summary>
        /// Every assignment, including the initial one from the asset and one from a scanned code,
        /// recomputes SerialNumberWarning.
        /// </summary>
        public string SerialNumber { get => Get<string>(nameof(SerialNumber)); set { Set(value, nameof(SerialNumber)); UpdateSerialNumberWarning(); } }
        public string Description { get => Get<string>(nameof(Description)); set => Set(value, nameof(Description)); }
        public IMenuItemModel SelectedPlant { get => Get<IMenuItemModel>(nameof(SelectedPlant)); set => Set(value, nameof(SelectedPlant)); }
        public string PageTitle { get => Get<string>(nameof(PageTitle)); set => Set(value, nameof(PageTitle)); }
        public bool ShowPlant { get => Get<bool>(nameof(ShowPlant)); set => Set(value, nameof(ShowPlant)); }
        public bool ShowAddPlant { get => Get<bool>(nameof(ShowAddPlant)); set => Set(value, nameof(ShowAddPlant)); }
        public bool ShowSerialNumber { get => Get<bool>(nameof(ShowSerialNumber)); set => Set(value, nameof(ShowSerialNumber)); }
        public bool ShowSerialNumberQR { get => Get<bool>(nameof(ShowSerialNumberQR)); set => Set(value, nameof(ShowSerialNumberQR)); }
        public IAssetImageSet AssetImageSet { get => Get<IAssetImageSet>(nameof(AssetImageSet)); set => Set(value, nameof(AssetImageSet)); }
        public AssetTypeId AssetType { get => Get<AssetTypeId>(nameof(AssetType)); set => Set(value, nameof(AssetType)); }
        public bool IsServISManaged { get => Get<bool>(nameof(IsServISManaged)); set => Set(value, nameof(IsServISManaged)); }
        public bool ShowAssetGroup { get => Get<bool>(nameof(ShowAssetGroup)); set => Set(value, nameof(ShowAssetGroup)); }
        public IEnumerable<IMenuItemModel> AssetGroupList { get => Get<IEnumerable<IMenuItemModel>>(nameof(AssetGroupList)); set => Set(value, nameof(AssetGroupList)); }
        public IMenuItemModel SelectedAssetGroup { get => Get<IMenuItemModel>(nameof(SelectedAssetGroup)); set => Set(value, nameof(SelectedAssetGroup)); }
        /// <summary>
        /// True when the serial number equals the sensor identifier ignoring case; for example, a
        /// sensor "AB12" with serial number "ab12" sets it.
        /// </summary>
        public bool SerialNumberWarning { get => Get<bool>(nameof(SerialNumberWarning)); set => Set(value, nameof(SerialNumberWarning)); }

        public SetAssetInfoViewModel(AddPlantUseCase addPlantUseCase,
            PlantRepository plantRepository,
            PackageDropRepository packageDropRepository,
            AssetGroupRepository assetGroupRepository,
            Contracts.Platform.IPlatformFeatures platformFeatures,
            IEnumerable<ISetAssetInfoScenario> scenarios)
            : base(scenarios)
        {
            _addPlantUseCase = addPlantUseCase;
            _plantRepo = plantRepository;
            _packageDropRepo = packageDropRepository;
            _assetGroupRepo = assetGroupRepository;
            _platformFeatures = platformFeatures;

            // CanDone is the command's can-execute predicate, and DoneAsync checks it again before
            // acting.
            CreateCommand(CmdDoneAsync, CanDone);
            CreateCommand(CmdAddAssetPictureAsync);
            CreateCommand(CmdAddPlantAsync);
            CreateCommand(CmdReadAssetSerialNoQrCodeAsync);
            CreateCommand<IMenuItemModel>(CmdSelectPlant);
        }

        /// <summary>
        /// navigationData must be a CommissioningParameters; otherwise _parameters is null and the
        /// next line fails with a NullReferenceException.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            _parameters = navigationData as CommissioningParameters;

            _sensorCommissioning = DependencyManager.ResolveKeyedOrDefault<ISensorCommissioning>(_parameters.SensorTypeKey);

            // Must run before InitializeEntries, because the title and ShowPlant come from
            // GetScenario().
            SetCurrentScenario(_parameters.Scenario);
            // These async void initializers are not awaited, so only their parts before the first
            // await run right away. ShowPlant is therefore set before InitializePlantListAsync
            // reads it, but ShowSerialNumberQR and the asset group list may arrive later.
            InitializeEntries();
            InitializeAssetPicture();
            InitializeAssetGroups();
            await InitializePlantListAsync();
        }

        public override async void OnStart()
        {
            base.OnStart();

            // Reloads only when returning from the add-plant page with a new plant; returning
            // without adding leaves the id null and the list unchanged.
            if (_addPlantParameters?.AddedPlantUniqueId != null)
            {
                await InitializePlantListAsync();
            }

            // HandleQRCode covers both a scanned code and a scan that returned nothing, and it
            // clears the pending parameters in both cases.
            if (_barcodeScanParameters != null) HandleQRCode();
        }

        public override void OnBackRequested()
        {
            // Back behaviour differs per scenario: the add flow asks for confirmation, while the
            // edit flow goes straight back.
            GetScenario().OnBackRequested();
        }

        private async void InitializeEntries()
        {
            AssetName = _parameters.Asset?.AssetName;
            AssetType = _parameters.SensorTypeKey.AssetType;
            SerialNumber = _parameters.Asset?.SerialNumber;
            Description = _parameters.Asset?.Description;
            ShowSerialNumber = _sensorCommissioning.IsAssetSerialNumberEnabled;
            // A non-empty ServIS installation ID on the asset marks it as ServIS managed.
            IsServISManaged = !string.IsNullOrEmpty(AssetUtilsLogic.GetServisInstallationId(_parameters.Asset));
            PageTitle = GetScenario().GetTitle();
            ShowPlant = GetScenario().GetShowPlant();
            // The add-plant button appears only when the plant dropdown is shown and the sensor
            // type enables adding plants.
            ShowAddPlant = ShowPlant && _sensorCommissioning.IsAddPlantEnabled;
            // The conditions short-circuit left to right, so the app configuration is queried only
            // when the serial number field is shown and the asset has no installation ID.
            ShowSerialNumberQR = ShowSerialNumber && AssetUtilsLogic.GetServisInstallationId(_parameters.Asset) == null && 
                await _packageDropRepo.IsAppConfigurationEnabledAsync(AppConfigKey.SerialNumberCodeScanning);
        }

        private async Task InitializePlantListAsync()
        {
            if (ShowPlant)
            {
                // The progress popup is shown only when a plant list is actually loaded; with
                // ShowPlant false the method does nothing.
                await Popup.ShowProgressAsync();

                // Local plants are reread on every call so that a plant just created on the
                // add-plant page shows up.
                _localPlantsAndSites = await _plantRepo.GetAllAsync();
                // Nearby sites are fetched once per view model, but a null result is fetched again
                // on the next call. A null result can come from no managed user, no network, no
                // position, or a failed call.
                if (_nearbySites == null) _nearbySites = await GetNearbySitesAsync();

                // The list always starts with a header item whose id is -1, followed by sites and
                // then plants.
                PlantList = new List<IMenuItemModel> { new MenuItemModel(Localization.GetString("Dropdown_Plant_Title"), -1, MenuItemType.Header) };

                var menuItems = GetPlantAndSiteMenuItems(_localPlantsAndSites, _nearbySites);
                if (menuItems != null) PlantList.AddRange(menuItems);

                // Selection priority: first the plant just added, then the plant in the
                // parameters. When the id is not found in the list, FirstOrDefault sets
                // SelectedPlant to null.
                if (_addPlantParameters?.AddedPlantUniqueId != null)
                {
                    SelectedPlant = PlantList.FirstOrDefault(p => p.UniqueId == _addPlantParameters.AddedPlantUniqueId);
                    _addPlantParameters = null;
                }
                else if (_parameters.Plant?.UniqueID != null)
                {
                    SelectedPlant = PlantList.FirstOrDefault(p => p.UniqueId == _parameters.Plant.UniqueID);
                }

                await Popup.HideProgressAsync();
            }
        }

        private async void InitializeAssetGroups()
        {
            // Groups are offered for a new asset or for an existing asset that is not monitored;
            // otherwise the group dropdown stays hidden and is not required by CanDone.
            ShowAssetGroup = _parameters.Asset == null || !_parameters.Asset.IsMonitored;

            if (ShowAssetGroup)
            {
                // Groups are sorted by name, and each item's Id is the AssetGroupID, which the
                // preselection below and DoneAsync both rely on.
                var assetGroups = (await _assetGroupRepo.GetAllAsync()).OrderBy(p => p.AssetGroupName);
                var menu = new List<IMenuItemModel> { new MenuItemModel(Localization.GetString("Button_AssetGroup"), -1, MenuItemType.Header) };

                menu.AddRange(assetGroups.Select(p => new MenuItemModel(p.AssetGroupName, p.AssetGroupID, MenuItemType.Plant)));

                AssetGroupList = menu;

                if (_parameters.Asset?.AssetGroupID != null)
                {
                    SelectedAssetGroup = AssetGroupList?.FirstOrDefault(p => p.Id == _parameters.Asset.AssetGroupID);
                }
            }
        }

        private async void InitializeAssetPicture()
        {
            // Source priority: the existing asset itself (it serves as the image set), then an
            // image set from the parameters, else a new empty set.
            if (AssetImageSet == null)
            {
                AssetImageSet = _parameters.Asset ??
                    _parameters.AssetImageSet ??
                    new AssetImageSet();

                // Loads a stored image only for an asset that already has a UniqueID and whose
                // image set has no image source yet.
                if (AssetImageSet.AssetImageSource == null && _parameters.Asset?.UniqueID != null)
                {
                    AssetImageSet.AssetImageSource = await PictureUtils.GetAssetImageAsync(_parameters.Asset);
                }
            }
        }

        private void UpdateSerialNumberWarning()
        {
            // Recomputed from the SerialNumber setter; relies on _parameters already being set,
            // which holds once OnCreate has run.
            SerialNumberWarning = _parameters.SensorIdentifier.Equals(SerialNumber, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Example: local plants A (no site, id u1) and B (site s1, id u2), nearby sites B2 (site
        /// s1, no id) and C (site s2, no id). B and B2 merge into one item, B with id u2. C gets id
        /// s2, and A with id u1 follows after the sorted sites.
        /// </summary>
        private IEnumerable<IMenuItemModel> GetPlantAndSiteMenuItems(IEnumerable<PlantResponse> localPlantsAndSites, IEnumerable<PlantResponse> nearbySites)
        {
            var menuManagedSites = Enumerable.Empty<IMenuItemModel>();
            var menuUnmanagedPlants = Enumerable.Empty<IMenuItemModel>();
            IEnumerable<PlantResponse> managedLocalSites = Enumerable.Empty<PlantResponse>();

            // select plants and sites, local plants (without a site) together with all the unmanaged local sites
            if (localPlantsAndSites != null)
            {
                managedLocalSites = localPlantsAndSites
                    .Where(l => l.SiteIdentifier != null); // this list is the same (sites from local DB) that you get from backend as nearby sites (the ones created via WM Web app)

                menuUnmanagedPlants = localPlantsAndSites
                    .Where(p => p.SiteIdentifier == null) // plants do not have a site
                    .Select(p => new MenuItemModel(p.PlantName, p.UniqueID, MenuItemType.Plant, "site_unmanaged")) // they are local plants for another user, so you can only see the name
                    .OrderBy(p => p.Label); // alphabetical order
            }

            // convert all sites (local that are not managed by this user and sites obtained from backend) into a menu
            menuManagedSites = managedLocalSites
                .Concat(nearbySites ?? Enumerable.Empty<PlantResponse>()) // sites from the backend and local ones
                .GroupBy(p => p.SiteIdentifier) // repeated sites because or the list from backend and the local list
                .Select(p =>
                {
                    // Within a site group, prefers the local entry because it carries a UniqueID;
                    // a backend-only site falls back to the first entry.
                    var plant = p.FirstOrDefault(q => q.UniqueID != null) /* use local one if possible */ ?? p.First();
                    // The item id is the UniqueID or, for a site known only from the backend, the
                    // SiteIdentifier; DoneAsync looks the plant up by exactly these two keys.
                    return new MenuItemModel(plant.PlantName, (plant.UniqueID ?? plant.SiteIdentifier), MenuItemType.Plant, "site_managed");
                })
                .OrderBy(p => p.Label); // sorted alphabetically

            // bring to this order sites - plants
            return menuManagedSites.Concat(menuUnmanagedPlants);
        }

        /// <summary>
        /// Returns null in each no-data case: no managed user, no network, no position, or no
        /// successful response.
        /// </summary>
        private async Task<IEnumerable<PlantResponse>> GetNearbySitesAsync()
        {
            // only for a managed user with network available
            if (SessionStore.AuthSession?.IsManagedUser != true || !Connectivity.IsNetworkAvailable()) return null;

            IEnumerable<PlantResponse> nearbySites = null;
            var position = await LocationUtils.GetCurrentPositionAsync();
            if (position != null)
            {
                // Invariant culture keeps "." as the decimal separator, so 48.5 is sent as "48.5"
                // even on a device whose locale writes "48,5".
                var latitude = position.Latitude.ToString(CultureInfo.InvariantCulture);
                var longitude = position.Longitude.ToString(CultureInfo.InvariantCulture);

                // nearbySites is assigned only inside the success callback, so any failed call
                // leaves it null.
                await ApiInvoker.InvokeAsync(
                    SiteApi
                    .GetNearbySiteList(latitude, longitude)
                    .OnSuccess<List<PlantResponse>>(sites =>
                    {
                        nearbySites = sites;
                    }));
            }

            return nearbySites;
        }

        private async Task CmdDoneAsync()
        {
            await DoneAsync();
        }

        /// <summary>
        /// Callback raised by command AddPlant on clicked event. Checks the application has location enabled and presents the view where you can fill the plant data to add it via endpoint.
        /// </summary>
        private async Task CmdAddPlantAsync()
        {
            // Location services must be on and permission granted. A denied permission simply does
            // nothing here, while disabled location shows a message instead.
            if (_platformFeatures.IsLocationActive())
            {
                if (await PermissionUtils.CheckPermissionAsync(PermissionType.Location))
                {
                    // A fresh parameter object on each visit ensures OnStart sees only a plant id
                    // produced by this visit.
                    _addPlantParameters = new AddPlantParameters();
                    await Navigation.GoPageAsync<IAddPlantPage>(_addPlantParameters);
                }
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Title_LocationOff"), Localization.GetString("Text_LocationDisabled"));
            }
        }

        /// <summary>
        /// Callback raised whenever a plant dropdown item gets selected.
        /// </summary>
        private void CmdSelectPlant(IMenuItemModel selectedPlant)
        {
            SelectedPlant = selectedPlant;
        }

        private async Task CmdAddAssetPictureAsync()
        {
            // Built once, so repeated visits keep earlier picture results. SavePictures comes from
            // the scenario: the add flow defers saving and the edit flow saves directly.
            if (_pictureParameters == null)
            {
                _pictureParameters = new AssetPictureParameters
                {
                    Asset = _parameters.Asset,
                    AssetTypeId = _parameters.SensorTypeKey.AssetType,
                    AssetImageSet = AssetImageSet,
                    RequestedPictureTypes = RequestedPictureTypes.Asset,
                    SavePictures = GetScenario().GetSavePictures(),
                    UnsavedPicturesResult = _parameters.AddPictureRequests
                };
            }

            await Navigation.GoPageAsync<IPictureListPage>(_pictureParameters);
        }

        private async Task CmdReadAssetSerialNoQrCodeAsync()
        {
            // Does nothing while an earlier scan is still pending.
            if (_barcodeScanParameters == null)
            {
                await Popup.ShowProgressAsync();

                // The progress popup is hidden after the navigation call returns, whether or not
                // camera permission was granted.
                if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
                {
                    _barcodeScanParameters = new BarcodeScanParameters
                    {
                        Title = Localization.GetString("Title_SerialNumber"),
                        HintText = Localization.GetString("Text_SerialNumberBarcode")
                    };

                    await Navigation.GoPageAsync<IBarcodeScanPage>(_barcodeScanParameters);
                }

                await Popup.HideProgressAsync();
            }
        }

        private async Task DoneAsync()
        {
            // Repeats the command's guard because DoneAsync can also be reached without the
            // command's can-execute check.
            if (CanDone())
            {
                _parameters.AssetName = AssetName;
                _parameters.SerialNumber = SerialNumber;
                _parameters.Description = Description;
                _parameters.AssetImageSet = AssetImageSet;
                // Null when no group is selected, for example when the group dropdown is hidden.
                _parameters.AssetGroupID = SelectedAssetGroup?.Id;

                // check if we have to create a new site into backend
                if (SelectedPlant != null)
                {
                    // The selected item's id is matched first against local plants by UniqueID and
                    // then against nearby sites by SiteIdentifier, mirroring how
                    // GetPlantAndSiteMenuItems built the ids.
                    _parameters.Plant = _localPlantsAndSites.FirstOrDefault(p => p.UniqueID == SelectedPlant.UniqueId) ??
                        _nearbySites.FirstOrDefault(p => p.SiteIdentifier == SelectedPlant.UniqueId);

                    // A site found only among nearby sites has no UniqueID. Completion then waits
                    // for the add-plant callbacks instead of ending here.
                    if (_parameters.Plant.UniqueID == null) // user has an historical relation with this site, but it has never been created in backend, it needs a full plant data object
                    {
                        await AddSiteAsPlantAsync();
                        return;
                    }
                }

                EndFlow();
            }
        }

        private bool CanDone()
        {
            // The name is always required; the group, plant and serial number are required only
            // when their controls are shown. For example, with a name and a group set but no plant
            // while ShowPlant is true, the result is false.
            var canDone = !string.IsNullOrEmpty(AssetName);
            if (ShowAssetGroup) canDone &= SelectedAssetGroup != null;
            if (ShowPlant) canDone &= SelectedPlant != null;
            if (ShowSerialNumber) canDone &= !string.IsNullOrEmpty(SerialNumber);

            return canDone;
        }

        /// <summary>
        /// The progress popup stays visible until one of the add-plant callbacks hides it.
        /// </summary>
        private async Task AddSiteAsPlantAsync()
        {
            await Popup.ShowProgressAsync();

            // each new plant needs a unique ID; this is the link between a Web app trial plant and the logged user
            _parameters.Plant.UniqueID = Guid.NewGuid().ToString();

            // Assign the user organization so the plant is located in a proper container for proper direct download
            _parameters.Plant.OrganizationID = SessionStore?.AuthSession?.OrganizationID ?? default(int);

            // Create a new plant for this site into the backend
            await _addPlantUseCase.ExecuteAsync(_parameters.Plant, this);
        }

        #region AddPlantUseCase callbacks
        // Site (plant) creation success
        async void AddPlantUseCase.ICallback.OnAddPlantSuccess(string uniqueId)
        {
            // Ends the flow only after the new plant exists, so the scenario receives parameters
            // whose Plant carries the generated UniqueID.
            await Popup.HideProgressAsync();
            EndFlow();
        }

        // Site (plant) creation error
        async void AddPlantUseCase.ICallback.OnAddPlantError(string apiError)
        {
            // Clearing the generated id puts the site back into its no-UniqueID state, so a later
            // Done tries to create the plant again.
            if (_parameters.Plant != null) _parameters.Plant.UniqueID = null;
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), Localization.GetString("Error_Common"));
        }
        #endregion

        private void EndFlow()
        {
            // Completion is scenario specific: the add flow continues to further pages or creates
            // the asset, while the edit flow sends the edit request.
            GetScenario().Complete();
        }

        /// <summary>
        /// Outcomes: no code leaves the field unchanged, an unreadable code shows an error, and a
        /// serial number longer than the limit is rejected with a message. Otherwise the serial
        /// number is set, which updates the warning. The pending scan is cleared in every case so
        /// another scan can start.
        /// </summary>
        private async void HandleQRCode()
        {
            if (_barcodeScanParameters?.QRCode != null)
            {
                // The limit is inclusive: a 20-character serial number is accepted and a
                // 21-character one is rejected.
                int maxLength = 20; // max serial number length
                var serialNo = AssetUtilsLogic.GetAssetSerialNoFromQr(_barcodeScanParameters.QRCode);

                if (string.IsNullOrEmpty(serialNo))
                {
                    await Popup.ShowMessageAsync(Localization.GetString("Text_IncorrectAssetQrCode"));
                }
                else
                {
                    if (serialNo.Length <= maxLength)
                    {
                        SerialNumber = serialNo;
                    }
                    else
                    {
                        var errorMsg = string.Format(Localization.GetString("Error_SerialNumberMaxLength"), maxLength);
                        await Popup.ShowMessageAsync(null, errorMsg);
                    }
                }
            }

            _barcodeScanParameters = null;
        }

        /// <summary>
        /// Scenario for adding a new asset. It always shows the plant dropdown, and it defers
        /// picture saving by passing unsaved picture results to the asset creation.
        /// </summary>
        private class AddAssetScenario : ViewModelScenarioBase<SetAssetInfoViewModel>, ISetAssetInfoScenario
        {
            private readonly AddAssetUseCase _addAssetUseCase;
            private readonly GetSensorInfoUseCase _getSensorInfoUseCase;

            public CommissioningScenario Key => CommissioningScenario.AddAsset;

            public AddAssetScenario(AddAssetUseCase addAssetUseCase, GetSensorInfoUseCase getSensorInfoUseCase)
            {
                _addAssetUseCase = addAssetUseCase;
                _getSensorInfoUseCase = getSensorInfoUseCase;
            }

            void ISetAssetInfoScenario.OnBackRequested()
            {
                // Leaves the page only after the user confirms the abort dialog.
                ShowAbortConfirmationPopup();
            }

            string ISetAssetInfoScenario.GetTitle()
            {
                return VM.Localization.GetString("Title_Add_Asset");
            }

            bool ISetAssetInfoScenario.GetShowPlant()
            {
                return true;
            }

            bool ISetAssetInfoScenario.GetSavePictures()
            {
                return false;
            }

            /// <summary>
            /// Tries the mounting page first, then the nameplate page, and otherwise creates the
            /// asset right away. Both page routes fetch the backend nameplate first, so the next
            /// page receives it through the shared parameters.
            /// </summary>
            async void ISetAssetInfoScenario.Complete()
            {
                if (SetAssetMountingViewModel.IsSupported(VM._parameters.SensorTypeKey))
                {
                    await GetServIsNameplateAsync();
                    GoSetAssetMountingPage();
                }
                else if (SetNameplateViewModel.IsSupported(VM._parameters.SensorTypeKey))
                {
                    await GetServIsNameplateAsync();
                    GoSetNameplatePage();
                }
                else
                {
                    AddAssetWithoutSetNameplate();
                }
            }

            /// <summary>
            /// Builds the new asset from the shared parameters, the asset type name from the
            /// repository, the nameplate and any existing unmonitored asset.
            /// </summary>
            private async void AddAssetWithoutSetNameplate()
            {
                var newAsset = AssetUtilsLogic.BuildNewAsset(
                    VM._parameters,
                    VM.SessionStore,
                    await VM._packageDropRepo.GetAssetTypeNameAsync(VM._parameters.SensorTypeKey.AssetType),
                    VM._parameters.Nameplate,
                    VM._parameters.Asset);

                // Unsaved pictures, sensor feature requests and the reset flag are passed along,
                // so the use case handles them together with the asset creation.
                await _addAssetUseCase.ExecuteAsync(new AddAssetUseCase.Parameter
                {
                    AddAssetRequest = newAsset,
                    UnmonitoredAsset = VM._parameters.Asset,
                    PictureRequests = VM._pictureParameters?.UnsavedPicturesResult,
                    FeatureRequests = VM._parameters.SensorFeatureRequests,
                    ResetSensor = VM._parameters.ResetSensor,
                    NameplateForSensor = VM._parameters.Nameplate,
                    SensorResponse = VM._parameters.SensorResponse,
                });
            }

            /// <summary>
            /// Uses the serial number that DoneAsync copied into the parameters. A missing or
            /// mismatching backend nameplate leaves any nameplate already in the parameters
            /// unchanged.
            /// </summary>
            private async Task GetServIsNameplateAsync()
            {
                await VM.Popup.ShowProgressAsync();

                var result = await _getSensorInfoUseCase.ExecuteAsync(new GetSensorInfoUseCase.Parameters
                {
                    SensorId = VM._parameters.SensorIdentifier,
                    SensorType = VM._parameters.SensorTypeKey.SensorType,
                    AssetSerialNumber = VM._parameters.SerialNumber
                });

                var backendNameplate = GetBackendNameplate(result?.Sensor);
                if (backendNameplate != null) VM._parameters.Nameplate = backendNameplate;

                await VM.Popup.HideProgressAsync();
            }

            private async void ShowAbortConfirmationPopup()
            {
                await VM.Popup.ShowMessageAsync(
                    null,
                    VM.Localization.GetString("Dialog_Add_Asset_Abort"),
                    VM.Localization.GetString("Button_No"),
                    VM.Localization.GetString("Button_Yes"),
                    async dialogResult =>
                    {
                        // Only the Ok result navigates back; any other result keeps the user on
                        // the page.
                        if (dialogResult == DialogResult.Ok)
                        {
                            await VM.Navigation.GoBackAsync();
                        }
                    });
            }

            private void GoSetAssetMountingPage()
            {
                VM.Navigation.GoPageAsync<ISetAssetMountingPage>(VM._parameters);
            }

            private void GoSetNameplatePage()
            {
                VM.Navigation.GoPageAsync<ISetNameplatePage>(VM._parameters);
            }

            /// <summary>
            /// Returns null when the sensor has no asset properties, or when the configuration
            /// profile's asset type is known and differs from the sensor's. For example, profile
            /// type 3 against sensor type 5 gives null.
            /// </summary>
            private NameplateData GetBackendNameplate(SensorResponse sensor)
            {
                if (sensor?.AssetProperties?.Any() != true)
                    return null;

                // We need to check if the nameplates we retrieve from the backend are correct in the sense that match the sensor type
                // Such may happen if the identifier was reused in error for a new sensor of a different type before the proper identified could be assigned in the backend
                var assetTypeId = VM._parameters.ConfigurationProfile?.AssetTypeId;
                if (assetTypeId != null && sensor.AssetTypeID != (int)assetTypeId) 
                    return null; // The sensor being configured does not match the sensor in the backend, so return NO nameplate data

                return new NameplateData(sensor.AssetProperties);
            }
        }

        /// <summary>
        /// Scenario for editing an existing asset. It saves pictures directly, sends the edited
        /// fields through the edit use case, and navigates back on both success and error.
        /// </summary>
        private class EditAssetInfoScenario : ViewModelScenarioBase<SetAssetInfoViewModel>, ISetAssetInfoScenario, EditAssetUseCase.ICallback
        {
            private readonly EditAssetUseCase _editAssetUseCase;

            public CommissioningScenario Key => CommissioningScenario.EditAssetInfo;

            public EditAssetInfoScenario(EditAssetUseCase editAssetUseCase)
            {
                _editAssetUseCase = editAssetUseCase;
            }

            void ISetAssetInfoScenario.OnBackRequested()
            {
                VM.Navigation.GoBackAsync();
            }

            string ISetAssetInfoScenario.GetTitle()
            {
                return VM.Localization.GetString("Title_Edit_Asset");
            }

            bool ISetAssetInfoScenario.GetShowPlant()
            {
                // Hides the plant dropdown for assets whose SensorRange is NotSetorEdwin; this
                // scenario requires _parameters.Asset to be set.
                return VM._parameters.Asset.SensorRange != SensorRange.NotSetorEdwin;
            }

            bool ISetAssetInfoScenario.GetSavePictures()
            {
                return true;
            }

            void ISetAssetInfoScenario.Complete()
            {
                EditAsset();
            }

            /// <summary>
            /// The progress popup shown here is hidden by whichever edit callback runs.
            /// </summary>
            private async void EditAsset()
            {
                await VM.Popup.ShowProgressAsync();

                // When no plant was chosen (for example, with the plant dropdown hidden), the
                // request keeps the asset's current PlantID and PlantUniqueID.
                await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
                {
                    Asset = VM._parameters.Asset,
                    EditRequest = new EditAssetRequest(VM._parameters.Asset)
                    {
                        AssetName = VM.AssetName,
                        SerialNumber = VM.SerialNumber,
                        Description = VM.Description,
                        PlantID = VM._parameters.Plant?.PlantID ?? VM._parameters.Asset.PlantID,
                        PlantUniqueID = VM._parameters.Plant?.UniqueID ?? VM._parameters.Asset.PlantUniqueID
                    }
                }, this);
            }

            #region EditAssetUseCase callbacks
            async void EditAssetUseCase.ICallback.OnEditAssetSuccess(AssetExtendedResponse response)
            {
                // Lets the page that opened this flow know the asset changed, since the shared
                // parameters object is returned to it.
                VM._parameters.IsAssetUpdatedResult = true;

                await VM.Popup.HideProgressAsync();

                await VM.Popup.ShowMessageAndAutoHideAsync(
                    null,
                    VM.Localization.GetString("Text_EditAssetSuccess"),
                    r => VM.Navigation.GoBackAsync());
            }

            /// <summary>
            /// Shows the error text from the use case and then navigates back once the dialog is
            /// closed, as the success path does.
            /// </summary>
            async void EditAssetUseCase.ICallback.OnEditAssetError(string error)
            {
                await VM.Popup.HideProgressAsync();
                await VM.Popup.ShowMessageAsync(
                    VM.Localization.GetString("Text_Error"),
                    error,
                    null,
                    VM.Localization.GetString("Button_OK"),
                    r => VM.Navigation.GoBackAsync());
            }
            #endregion
        }
    }
}
