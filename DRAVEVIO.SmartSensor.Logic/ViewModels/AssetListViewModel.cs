/*
 * Keeps an in-memory copy of the organisation's assets and shows it as a list that can be filtered
 * by search text, asset group, asset type and a filter menu. OnCreate subscribes to asset
 * repository changes, transfer messages, sync callbacks and network availability, and OnDestroy
 * removes them again. It then either starts a sync or loads the assets directly; a finished sync
 * also reloads through UpdateAllAsync. Every list refresh reads only from the memory storage:
 * UpdateAssets rebuilds Assets from it, and UpdateAssetGroups and UpdateAssetTypes rebuild the
 * pickers with a count for each entry. Changes that arrive while the page is inactive set flags,
 * and OnStart acts on those flags.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.BroadcastNotification;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Other;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Interfaces;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class AssetListViewModel : PageBaseViewModel, ScanSensorsUseCase.ICallback, ISyncEngineCallback
    {
        /// <summary>
        /// Group id for the "all assets" picker entry; when it is selected, UpdateAssets does no
        /// group filtering and UpdateAssetTypes counts over every asset in memory.
        /// </summary>
        private const int AllAssetGroupID = -1;
        /// <summary>
        /// Group id for the "my assets" entry. Its count, and the filter when it is selected, match
        /// assets whose AssetGroupID is 0.
        /// </summary>
        private const int MyAssetGroupID = 0;
        private readonly AssetRepository _assetRepo;
        private readonly AssetTypeRepository _assetTypeRepo;
        private readonly AssetGroupRepository _assetGroupRepo;
        private readonly EventRepository _eventRepo;
        private readonly PackageDropRepository _packageDropRepo;
        private readonly ScanSensorsUseCase _scanSensorUseCase;
        private readonly MaintainPictureCacheUseCase _maintainPictureCacheUseCase;
        private readonly CheckConfigDataUseCase _checkConfigDataUseCase;
        private readonly ShowBroadcastNotificationUseCase _showBroadcastNotificationUseCase;
        private readonly CheckLanguageChangeUseCase _checkLanguageChangeUseCase;
        private readonly ObservableCollection<ISyncPopupItemModel> _syncPopupItems;
        /// <summary>
        /// Assets in memory that every filter, count and picture load works from. It is filled from
        /// the repository only when empty, kept in step by OnAssetRepositoryModified, and cleared
        /// in OnDestroy.
        /// </summary>
        private readonly MemoryStorage<AssetExtendedResponse> _assetMemoryStorage;
        private ISyncPopup _syncPopup;
        /// <summary>
        /// Set when the network comes back and config data exists. OnSyncProcessStart clears it,
        /// and OnStart retries the sync while it is still set.
        /// </summary>
        private bool _syncRequired;
        /// <summary>
        /// Set when an asset change arrives while the page is inactive, so that OnStart rebuilds
        /// the list once the page is shown again.
        /// </summary>
        private bool _updateAssetsOnStart;
        private string _filterInput;
        private AssetTypeId _selectedAssetTypeId;
        /// <summary>
        /// Null until UpdateAssetGroups first runs and picks the first group entry. After that it
        /// holds -1 (all), 0 (mine) or a real group id.
        /// </summary>
        private int? _selectedAssetGroupId;
        /// <summary>
        /// Null until UpdateAllAsync defaults it to AllAssets. While it is null, UpdateAssets
        /// applies no menu filter, because the switch falls to default.
        /// </summary>
        private MenuFilterAction? _selectedMenuAction;
        private Parameters _parameters;

        public class Parameters
        {
            public bool IsSyncEnabled { get; set; }
        }

        public AssetListViewModel(
            ScanSensorsUseCase scanSensorsUseCase,
            MaintainPictureCacheUseCase maintainPictureCacheUseCase,
            CheckConfigDataUseCase checkConfigDataUseCase,
            ShowBroadcastNotificationUseCase showBroadcastNotificationUseCase,
            CheckLanguageChangeUseCase checkLanguageChangeUseCase,
            AssetRepository assetRepository,
            AssetTypeRepository assetTypeRepository,
            AssetGroupRepository assetGroupRepository,
            EventRepository eventRepository,
            PackageDropRepository packageDropRepository,
            MemoryStorage<AssetExtendedResponse> assetStorage)
            : base(false)
        {
            _scanSensorUseCase = scanSensorsUseCase;
            _maintainPictureCacheUseCase = maintainPictureCacheUseCase;
            _checkConfigDataUseCase = checkConfigDataUseCase;
            _showBroadcastNotificationUseCase = showBroadcastNotificationUseCase;
            _checkLanguageChangeUseCase = checkLanguageChangeUseCase;
            _assetRepo = assetRepository;
            _assetTypeRepo = assetTypeRepository;
            _assetGroupRepo = assetGroupRepository;
            _eventRepo = eventRepository;
            _packageDropRepo = packageDropRepository;
            _assetMemoryStorage = assetStorage;
            Assets = new ObservableCollection<AssetExtendedResponse>();
            AssetGroups = new ObservableCollection<IPopupMenuItem>();
            AssetTypes = new ObservableCollection<IPopupMenuItem>();
            MenuItems = new ObservableCollection<IMenuItemModel>();
            _syncPopupItems = new ObservableCollection<ISyncPopupItemModel>();
            ShowAssetList = true;

            // The third argument differs between the commands: it is false for those that navigate
            // or sync and true for the filter and selection commands.
            CreateCommand(CmdOpenHamburgerMenu, null, false);
            CreateCommand(CmdAddNewAssetAsync, null, false);
            CreateCommand(CmdSyncAsync, null, false);
            CreateCommand<string>(CmdSetSearchInput, null, true);
            CreateCommand<IMenuItemModel>(CmdSelectFilterItem, null, true);
            CreateCommand<IPopupMenuItem>(CmdSelectAssetGroupItem, null, true);
            CreateCommand<IPopupMenuItem>(CmdSelectAssetType, null, true);
            CreateCommand<AssetExtendedResponse>(CmdGoDashboardAsync, null, false);
            CreateCommand<AssetExtendedResponse>(CmdGoPictureFullScreenAsync, null, false);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            MessagingUtils.Subscribe<AssetExtendedResponse>(this, "TransferAssetDone", OnTransferAssetDone);

            // Any navigation data that is not a Parameters instance gives null here, and the sync
            // check below treats null as "sync enabled".
            _parameters = navigationData as Parameters;
            SyncEngine.SetSyncEngineCallback(this);
            Connectivity.SetNetworkAvailableListener(OnNetworkConnectionAvailable);

            _assetRepo.Modified += OnAssetRepositoryModified;

            UpdateFilterItems();

            // Example: with a network and no parameters, `null != false` is true, so a sync starts
            // and assets are loaded later in OnSyncProcessFinish. Offline, or with IsSyncEnabled
            // false, the assets load straight from local storage.
            if (Connectivity.IsNetworkAvailable() && (_parameters?.IsSyncEnabled != false))
            {
                PerformSynchronization();
            }
            else
            {
                await UpdateAllAsync();
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            // Restarts or stops the BLE scan to match the current filter, now that the page is
            // active again.
            AdjustScanningStatus();
            UpdateMeasurementStatusLabels();

            // A pending sync takes precedence over a pending list refresh. _updateAssetsOnStart
            // stays set in that case, but the sync's finish reloads everything through
            // UpdateAllAsync anyway.
            if (_syncRequired)
            {
                PerformSynchronization();
            }
            else if (_updateAssetsOnStart)
            {
                UpdateAssets();
                _updateAssetsOnStart = false;
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // Keeps the sync popup from hiding itself while the page is in the background.
            _syncPopup?.DisableAutoHide();
        }

        public override void OnStop()
        {
            base.OnStop();
            // The page is no longer active at this point, so this stops scanning and resets each
            // asset's SensorRange.
            AdjustScanningStatus();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Clearing the storage means the next UpdateAllAsync reloads assets from the
            // repository.
            _assetMemoryStorage.Clear();
            MessagingUtils.Unsubscribe<AssetExtendedResponse>(this, "TransferAssetDone");
            SyncEngine.SetSyncEngineCallback(null);
            Connectivity.SetNetworkAvailableListener(null);
            _assetRepo.Modified -= OnAssetRepositoryModified;
        }

        public override async void OnBackRequested()
        {
            // Exit confirmation: only the Ok result, which comes from the "Exit" button, navigates
            // back. "Stay" leaves the page open.
            await Popup.ShowMessageAsync(null, Localization.GetString("Text_Exit_Massage"), Localization.GetString("Text_Stay"), Localization.GetString("Text_Exit"), async (result) =>
            {
                if (result == DialogResult.Ok)
                    await Navigation.GoBackAsync();
            });
        }

        /// <summary>
        /// Keeps the memory storage and the visible list in step with repository writes. The work
        /// runs on the main thread because it touches bound collections. UI updates happen only
        /// while the page is active; otherwise _updateAssetsOnStart defers them to OnStart.
        /// </summary>
        private void OnAssetRepositoryModified(RepositoryModifyAction action, IEnumerable<AssetExtendedResponse> elements)
        {
            TaskUtils.InvokeOnMainThread(() =>
            {
                if (action == RepositoryModifyAction.UpdateAll)
                {
                    // A full update hands the whole element set to the storage. The visible list
                    // is not rebuilt here.
                    _assetMemoryStorage.Put(elements);
                }
                else
                {
                    // action is "Add", "Update" or "Delete"

                    bool isAssetCountChanged = false;

                    if (action == RepositoryModifyAction.Add)
                    {
                        // Load pictures
                        LoadAssetPictures(elements.Where(e => e?.AssetImageSource == null));

                        // Add new assets to memory
                        var newElements = elements.Where(p => !_assetMemoryStorage.Items.Any(a => a.UniqueID.Equals(p.UniqueID)));
                        if (newElements.Any())
                        {
                            _assetMemoryStorage.Put(newElements);
                            // IsPageActive is read when this call is made, not when the action
                            // runs.
                            ExecuteActionIf(() => UpdateAssets(), IsPageActive, () => _updateAssetsOnStart = true);
                            isAssetCountChanged = true;
                        }
                    }
                    else if (action == RepositoryModifyAction.Update)
                    {
                        foreach (var asset in elements)
                        {

                            // Update asset in memory
                            _assetMemoryStorage.Remove(p => p.UniqueID == asset.UniqueID);

                            ExecuteActionIf(() => Assets.Remove(p => p.UniqueID == asset.UniqueID), IsPageActive, () => _updateAssetsOnStart = true);

                            isAssetCountChanged = true;
                        }

                        // Update visibility
                        UpdateFilterResultPageVisibility(Assets);
                    }
                    else if (action == RepositoryModifyAction.Delete)
                    {
                        // Any delete clears memory and the visible list completely, whichever
                        // elements were passed in.
                        _assetMemoryStorage.Clear();
                        ExecuteActionIf(() => Assets.Clear(), IsPageActive, () => _updateAssetsOnStart = true);
                    }

                    // Group and type counts depend on how many assets are in memory, so they are
                    // rebuilt only when that number may have changed.
                    if (isAssetCountChanged)
                    {
                        UpdateAssetGroups();
                        UpdateAssetTypes();
                    }
                }
            });
        }

        /// <summary>
        /// A transferred asset may now belong to another group, so group counts are rebuilt along
        /// with the list.
        /// </summary>
        private void OnTransferAssetDone(AssetExtendedResponse transferredAsset)
        {
            UpdateAssetGroups();
            ExecuteActionIf(() => UpdateAssets(), IsPageActive, () => _updateAssetsOnStart = true);
        }

        private async Task CmdSyncAsync()
        {
            if (Connectivity.IsNetworkAvailable())
            {
                // No sync starts while measurements are loading; the user gets a message instead.
                if (LoadMeasurementsUseCase.IsExecuting(null))
                    await Popup.ShowMessageAsync(null, Localization.GetString("Error_LoadMeasurementInProgress"));
                else
                    PerformSynchronization();
            }
            else
            {
                await Popup.ShowMessageAsync(null, Localization.GetString("Error_NoInternet"));
            }
        }

        private async Task CmdGoDashboardAsync(AssetExtendedResponse asset)
        {
            // Monitored assets open their dashboard on the event card. Unmonitored ones first ask
            // whether to commission them, and "Yes" starts the sensor scan through
            // CommissionUnmonitoredAsset.
            if (asset.IsMonitored)
            {
                await Navigation.GoPageAsync<IAssetDashboardPage>(new AssetDashboardParameters(asset, DashboardCardType.Event));
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("AssetStatusInformation_Unmonitored"),
                    Localization.GetString("Text_UnmonitoredCommissioningRequest"),
                    Localization.GetString("Button_Cancel").ToUpper(),
                    Localization.GetString("Button_Yes").ToUpper(),
                    (result) => { if (result == DialogResult.Ok) CommissionUnmonitoredAsset(asset); });
            }
        }

        private async Task CmdGoPictureFullScreenAsync(AssetExtendedResponse asset)
        {
            // Does nothing until LoadAssetPictures has set the asset's image.
            if (asset?.AssetImageSource != null)
            {
                var pictureModel = new PictureModel(PictureConstants.NameplatePicture, asset.AssetType)
                {
                    Title = asset.AssetName,
                    ImageSource = asset.AssetImageSource as ImageSource
                };
                // The detail page opens read-only (ButtonsEnabled false), and the requested
                // picture type comes from the model built just above.
                await Navigation.GoPageAsync<IPictureDetailPage>(new PictureDetailParameters() { ButtonsEnabled = false, Asset = asset, PictureModel = pictureModel, RequestedPictureType = pictureModel.PictureInfos.Type });
            }
        }

        private void CmdOpenHamburgerMenu()
        {
            Navigation.ShowNavigationMenu();
        }

        private async Task CmdAddNewAssetAsync()
        {
            // Adding an asset starts a sensor scan limited to the sensor types that can be
            // commissioned.
            await Navigation.GoPageAsync<ISensorScanPage>(new ScanSensorParameters { Scenario = ScanSensorScenario.AddAsset, FilterBySensorTypes = SensorTypeUtils.GetCommissionableSensorTypes() });
        }

        private void CmdSelectAssetGroupItem(IPopupMenuItem selectedItem)
        {
            // Picking the group that is already selected, or null, changes nothing.
            if (selectedItem == null || selectedItem.Id == _selectedAssetGroupId)
                return;

            Logger.Log($"Asset group selected: {selectedItem.Title}");

            _selectedAssetGroupId = selectedItem.Id as int?;

            // Type counts are computed within the selected group, so they are rebuilt before the
            // list. The selected asset type is kept.
            UpdateAssetTypes();
            UpdateAssets();
        }

        private void CmdSetSearchInput(string newInput)
        {
            // Skips the refresh when the text has not changed.
            if (newInput == _filterInput)
                return;

            Logger.Log($"Asset search input changed: {newInput}");
            _filterInput = newInput;

            UpdateAssets();
        }

        private void CmdSelectAssetType(IPopupMenuItem selectedItem)
        {
            if (selectedItem == null || selectedItem.Id == (int)_selectedAssetTypeId)
                return;

            Logger.Log($"Asset type selected: {selectedItem.Title}");

            // Both branches yield the same enum value from the item's Id.
            _selectedAssetTypeId = selectedItem.Id == (int)AssetTypeId.All ? AssetTypeId.All : (AssetTypeId)selectedItem.Id;
            UpdateAssets();
        }

        private void CmdSelectFilterItem(IMenuItemModel selectedItem)
        {
            var selectedFilter = (MenuFilterAction)selectedItem.Id;
            if (_selectedMenuAction != selectedFilter)
            {
                Logger.Log($"Asset filter selected: {selectedItem.Label}");
                _selectedMenuAction = selectedFilter;
                // Runs before UpdateAssets, so that leaving InRange stops the scan and resets
                // ranges, and entering it starts a scan for the assets in memory.
                AdjustScanningStatus();
                // Marks a filter as active for the view whenever it is anything other than
                // AllAssets.
                IsFilterItemSelected = _selectedMenuAction != MenuFilterAction.AllAssets;
                UpdateAssets();
            }
        }

        /// <summary>
        /// Loads the data for the page: it checks config, stops if the language changed or there is
        /// no session, fills memory from the repository when it is empty, then rebuilds the pickers
        /// and the list, loads pictures and refreshes status labels.
        /// </summary>
        private async Task UpdateAllAsync()
        {
            await _checkConfigDataUseCase.ExecuteAsync();

            // A true result ends the load here. Nothing after this line runs for that call.
            if (await _checkLanguageChangeUseCase.ExecuteAsync() == true)
                return;

            if (SessionStore.AuthSession == null)
                return;

            if (!_selectedMenuAction.HasValue)
                _selectedMenuAction = MenuFilterAction.AllAssets;

            // The repository is read only when memory is empty, so after a sync the storage
            // already filled by repository notifications is reused.
            if (!_assetMemoryStorage.Items.Any())
            {
                int? organizationId = SessionStore.AuthSession?.OrganizationID;

                var shrunkAssets = await _assetRepo.GetShrunkAssetsAsync(organizationId);
                _assetMemoryStorage.Put(shrunkAssets);
            }

            // UpdateAssetGroups sets a default _selectedAssetGroupId before its first await, so
            // the group filter in UpdateAssets that follows already uses it.
            UpdateAssetGroups();
            UpdateAssetTypes();
            UpdateAssets();

            LoadAssetPictures(_assetMemoryStorage.Items);

            UpdateMeasurementStatusLabels();
        }

        /// <summary>
        /// Builds the visible list from memory by applying, in order, the search text, group, type
        /// and menu filter, then sorts by name. The result replaces the contents of Assets on the
        /// main thread.
        /// </summary>
        private async void UpdateAssets()
        {
            var filteredList = _assetMemoryStorage.Items.Where(x => x != null);

            if (!string.IsNullOrEmpty(_filterInput))
            {
                // Search matches the asset name or any non-null label, ignoring case; assets with
                // no name and no labels never match.
                filteredList = filteredList.Where(x => x.AssetName?.ContainsIgnoreCase(_filterInput) == true
                  || x.Labels?.Any(l => l != null && l.ContainsIgnoreCase(_filterInput)) == true);
            }

            // A null group id also goes through this filter and then matches only assets with a
            // null AssetGroupID.
            if (_selectedAssetGroupId != AllAssetGroupID)
            {
                filteredList = filteredList.Where(x => x.AssetGroupID == _selectedAssetGroupId);
            }

            if (_selectedAssetTypeId != AssetTypeId.All)
            {
                filteredList = filteredList.Where(x => x.AssetType == _selectedAssetTypeId);
            }

            switch (_selectedMenuAction)
            {
                case MenuFilterAction.AllAssets:
                default:
                    break;

                case MenuFilterAction.Favorites:
                    filteredList = filteredList.Where(x => x.IsFavorite == true);
                    break;

                case MenuFilterAction.InRange:
                    // Assets still marked SRAccessory, which is the value AdjustScanningStatus
                    // resets them to, are treated as out of range.
                    filteredList = filteredList.Where(x => x.SensorRange != SensorRange.SRAccessory);
                    break;

                case MenuFilterAction.OldData:
                    // Example: an asset last synced 4 days ago matches OldData, and one synced 3
                    // days ago matches FreshData. The two cases split at 3 days.
                    filteredList = filteredList.Where(x => DateUtils.DateDiffFromNowInDays(x.LastSyncTimeStamp) > 3);
                    break;

                case MenuFilterAction.FreshData:
                    filteredList = filteredList.Where(x => DateUtils.DateDiffFromNowInDays(x.LastSyncTimeStamp) <= 3);
                    break;

                case MenuFilterAction.WithRecentEvents:
                    var assetIdsOfRecentAlertsAlarms = await _eventRepo.GetAssetIdsOfRecentAlertsAlarmsAsync();
                    // If the repository returns null, no asset matches and the list is empty.
                    filteredList = filteredList.Where(x => assetIdsOfRecentAlertsAlarms?.Any(p => p == x.AssetID) == true);
                    break;

                case MenuFilterAction.ResponsibleFor:
                    // Reads AuthSession without a null check, so this filter needs a signed-in
                    // session.
                    filteredList = filteredList.Where(x => x.AssetResponsibleID == SessionStore.AuthSession.UserId);
                    break;

                case MenuFilterAction.Unmonitored:
                    filteredList = filteredList.Where(x => x.IsMonitored == false);
                    break;
            }

            var sortedList = filteredList.OrderBy(p => p.AssetName);
            UpdateFilterResultPageVisibility(sortedList);
            // Visibility flags are set from the sorted sequence before the list itself is replaced
            // on the main thread.
            TaskUtils.InvokeOnMainThread(() => Assets.UpdateWith(sortedList));
        }

        /// <summary>
        /// Rebuilds the group picker: "All" (only for non-private organisations), then "Mine", then
        /// the organisation's groups sorted by title, each with the number of assets in memory in
        /// that group.
        /// </summary>
        private async void UpdateAssetGroups()
        {
            AssetGroups.Clear();
            // This method needs AuthSession to be non-null; UpdateAllAsync returns early when
            // there is no session.
            var organizationId = SessionStore.AuthSession.OrganizationID;

            if (SessionStore.AuthSession.IsPrivateOrganization == false)
            {
                var allGroup = new AssetGroupResponse { AssetGroupID = AllAssetGroupID, AssetGroupName = Localization.GetString("MenuItem_AllAssets") };
                AssetGroups.Add(new AssetGroupItemModel(allGroup, _assetMemoryStorage.Items.Count()));
            }

            var myGroup = new AssetGroupResponse { AssetGroupID = MyAssetGroupID, AssetGroupName = Localization.GetString("MenuItem_MyAssets") };
            AssetGroups.Add(new AssetGroupItemModel(myGroup, Count(_assetMemoryStorage.Items, myGroup)));

            // The first selection defaults to the first entry: "All" for non-private
            // organisations, otherwise "Mine".
            if (_selectedAssetGroupId == null)
                _selectedAssetGroupId = AssetGroups.First().Id;

            var assetGroups = await _assetGroupRepo.FindAllAsync(p => p.OrganizationID == organizationId);
            AssetGroups.AddAll(assetGroups.Select(n => new AssetGroupItemModel(n, Count(_assetMemoryStorage.Items, n))).OrderBy(n => n.Title));
        }

        /// <summary>
        /// Rebuilds the type picker with an "All" entry followed by every type from the repository.
        /// Each type's count covers only assets in the selected group, or every asset when "All"
        /// groups is selected.
        /// </summary>
        private async void UpdateAssetTypes()
        {
            var filteredList = _selectedAssetGroupId == AllAssetGroupID
                ? _assetMemoryStorage.Items : _assetMemoryStorage.Items.Where(x => x.AssetGroupID == _selectedAssetGroupId).ToList();

            var allAssetType = new AssetType { AssetTypeID = AssetTypeId.All, AssetTypeName = Localization.GetString("MenuItem_AllAssetTypes") };
            AssetTypes.Clear();
            AssetTypes.Add(new AssetTypeItemModel(allAssetType, AllAssetGroupID));

            var assetTypes = await _assetTypeRepo.GetAllAsync();
            // Type names come from localisation keys built from the enum value's name, for example
            // Text_AssetType_ plus the AssetTypeId name.
            AssetTypes.AddAll(assetTypes.Select(n => new AssetTypeItemModel(new AssetType { AssetTypeID = n.AssetTypeID, AssetTypeName = Localization.GetString($"Text_AssetType_{n.AssetTypeID.ToString()}") }, Count(filteredList, n))));
        }

        private void UpdateFilterItems()
        {
            // Adds the filter menu: a header with id -1, then one radio entry per
            // MenuFilterAction, whose id is the enum value that CmdSelectFilterItem casts back.
            // AllAssets is created with an extra true flag that the others do not have.
            MenuItems.AddAll(new IMenuItemModel[]{
                new MenuItemModel(Localization.GetString("Text_Filter"), -1, MenuItemType.Header, null, true, true),
                new MenuItemModel(Localization.GetString("Text_AllAssets"), (int)MenuFilterAction.AllAssets, MenuItemType.Radio, "filter_all_assets.png", true, true, true),
                new MenuItemModel(Localization.GetString("Text_Favorites"), (int)MenuFilterAction.Favorites, MenuItemType.Radio, "filter_favorites.png"),
                new MenuItemModel(Localization.GetString("Text_InRange"), (int)MenuFilterAction.InRange, MenuItemType.Radio, "filter_in_range.png"),
                new MenuItemModel(Localization.GetString("Text_WithOldData"), (int)MenuFilterAction.OldData, MenuItemType.Radio, "filter_old_data.png"),
                new MenuItemModel(Localization.GetString("Text_WithFreshData"), (int)MenuFilterAction.FreshData, MenuItemType.Radio, "filter_fresh_data.png"),
                new MenuItemModel(Localization.GetString("Text_WithRecentEvents"), (int)MenuFilterAction.WithRecentEvents, MenuItemType.Radio, "filter_attention.png"),
                new MenuItemModel(Localization.GetString("Text_IAmResponsibleFor"), (int)MenuFilterAction.ResponsibleFor, MenuItemType.Radio, "responsible_for.png"),
                new MenuItemModel(Localization.GetString("Text_Unmonitored"), (int)MenuFilterAction.Unmonitored, MenuItemType.Radio, "unmonitored.png")
            });
        }

        /// <summary>
        /// Three states: nothing in memory shows "no assets"; assets in memory but none passing the
        /// filters shows "no result"; otherwise neither message is shown.
        /// </summary>
        private void UpdateFilterResultPageVisibility(IEnumerable<AssetExtendedResponse> assets)
        {
            if (!_assetMemoryStorage.Items.Any())
            {
                ShowNoResult = false;
                ShowNoAssets = true;
            }
            else if (!assets.Any())
            {
                ShowNoResult = true;
                ShowNoAssets = false;
            }
            else
            {
                ShowNoAssets = false;
                ShowNoResult = false;
            }
        }

        /// <summary>
        /// Scanning runs only when the InRange filter is selected and the page is active, and asks
        /// for the DeviceIDs of all assets in memory. In every other case the scan stops and every
        /// asset is reset to SRAccessory.
        /// </summary>
        private async void AdjustScanningStatus()
        {
            if (_selectedMenuAction == MenuFilterAction.InRange && IsPageActive)
            {
                await _scanSensorUseCase.ExecuteAsync(new ScanSensorsUseCase.Parameters { RequestedSensorIds = _assetMemoryStorage.Items?.Select(p => p.DeviceID), ShowMessages = true }, this);
            }
            else
            {
                _scanSensorUseCase.Stop();
                _assetMemoryStorage.Items?.Foreach(p => p.SensorRange = SensorRange.SRAccessory);
            }
        }

        void ScanSensorsUseCase.ICallback.OnScanSensorStatusChanged(DRAVEVIO.Connectivity.SDK.Core.Model.Device device, SensorStautusChangeType changeType)
        {
            // Only Changed and Exits events, and only while InRange is selected, cause a
            // re-filter.
            bool somethingChanged = changeType == SensorStautusChangeType.Changed || changeType == SensorStautusChangeType.Exits;
            if (_selectedMenuAction == MenuFilterAction.InRange && somethingChanged)
                UpdateAssets();
        }

        /// <summary>
        /// Scan errors are ignored here.
        /// </summary>
        void ScanSensorsUseCase.ICallback.OnScanError(ScanError error)
        {
        }

        private void UpdateMeasurementStatusLabels()
        {
            // Only assets that are not communicating get their MeasurementStatus rebuilt.
            _assetMemoryStorage.Items?.Where(p => !p.IsCommunicating).Foreach(asset =>
            {
                asset.MeasurementStatus = AssetUtils.BuildAssetStatus(asset);
            });
        }

        private async void PerformSynchronization()
        {
            // Checks the same conditions as CmdSyncAsync, but silently, because it is also called
            // from lifecycle and network events.
            if (Connectivity.IsNetworkAvailable() && !LoadMeasurementsUseCase.IsExecuting(null))
            {
                await SyncEngine.StartAsync();
            }
        }

        /// <summary>
        /// Called by the sync engine when a sync begins. It clears the pending-sync flag and the
        /// job rows, then shows the popup bound to _syncPopupItems. The popup's callback shows
        /// broadcast notifications for the current user.
        /// </summary>
        public async void OnSyncProcessStart()
        {
            _syncRequired = false;

            _syncPopupItems.Clear();
            _syncPopup = await Popup.ShowSyncPopupAsync(_syncPopupItems, async _ =>
            {
                await _showBroadcastNotificationUseCase.ExecuteAsync(new ShowBroadcastNotificationUseCase.Parameter { UserID = SessionStore.AuthSession?.UserId });
            });
        }

        /// <summary>
        /// Called when a sync ends. It closes the popup on the main thread, reloads the page data,
        /// then runs picture cache maintenance for the assets now in memory.
        /// </summary>
        public async void OnSyncProcessFinish()
        {
            TaskUtils.InvokeOnMainThread(() =>
            {
                _syncPopup?.FinishSyncProcess();
                _syncPopup = null;
            });

            await UpdateAllAsync();
            await _maintainPictureCacheUseCase.ExecuteAsync(new MaintainPictureCacheUseCase.Parameter { Assets = _assetMemoryStorage.Items });
        }

        /// <summary>
        /// Keeps one popup row per change log: the first event for a ChangeLog adds a row, and
        /// later events with an equal ChangeLog update that row's message and state.
        /// </summary>
        public void OnSyncJobEvent(ChangeLog changeLog, string message, JobStatus status)
        {
            // NOTE: UI quite blocks during sync operations, so we have to invoke updates on the main thread

            TaskUtils.InvokeOnMainThread(() =>
            {
                var job = _syncPopupItems.FirstOrDefault(item => item.ChangeLog.Equals(changeLog));

                if (job == null)
                {
                    var jobItem = new SyncPopupItemModel
                    {
                        ChangeLog = changeLog,
                        Description = message,
                        State = status
                    };
                    _syncPopupItems.Add(jobItem);
                }
                else
                {
                    job.Description = message;
                    job.State = status;
                }
            });
        }

        /// <summary>
        /// Syncs only if config data exists. The flag is set first, so that if the page is
        /// inactive, OnStart starts the sync later.
        /// </summary>
        public void OnNetworkConnectionAvailable()
        {
            if (_checkConfigDataUseCase.HasConfigData())
            {
                _syncRequired = true;

                if (IsPageActive)
                {
                    PerformSynchronization();
                }
            }
        }

        /// <summary>
        /// Opens the sensor scan for this asset, limited to the sensor types that the package drop
        /// repository lists for its asset type.
        /// </summary>
        private async void CommissionUnmonitoredAsset(AssetExtendedResponse asset)
        {
            var sensorTypes = await _packageDropRepo.GetSensorTypesAsync(asset.AssetType);
            await Navigation.GoPageAsync<ISensorScanPage>(new ScanSensorParameters { Scenario = ScanSensorScenario.AddAsset, FilterBySensorTypes = sensorTypes.Select(x => x.SensorTypeId).ToArray(), AssetCurrent = asset });
        }

        /// <summary>
        /// Loads images one at a time, oldest asset first by CreatedOn. Each image is assigned to
        /// its asset as soon as it arrives.
        /// </summary>
        private async void LoadAssetPictures(IEnumerable<AssetExtendedResponse> assets)
        {
            if (assets == null) return;

            // assign pictures starting from the oldest assets
            foreach (var asset in assets.OrderBy(p => p.CreatedOn))
            {
                asset.AssetImageSource = await PictureUtils.GetAssetImageAsync(asset);
            }
        }

        /// <summary>
        /// Counts assets whose AssetGroupID equals the group's id; for the "Mine" entry that is id
        /// 0.
        /// </summary>
        private int Count(IEnumerable<AssetExtendedResponse> assetlist, AssetGroupResponse model)
        {
            return assetlist.Count(x => x.AssetGroupID == model.AssetGroupID);
        }

        private int Count(IEnumerable<AssetExtendedResponse> assetlist, AssetType model)
        {
            return assetlist.Count(x => x.AssetType == model.AssetTypeID);
        }

        /// <summary>
        /// Runs action when condition is true, otherwise counterAction. The callers use
        /// counterAction to set _updateAssetsOnStart.
        /// </summary>
        private void ExecuteActionIf(Action action, bool condition, Action counterAction = null)
        {
            if(condition)
            {
                action?.Invoke();
            }
            else
            {
                counterAction?.Invoke();
            }
        }

        public ObservableCollection<AssetExtendedResponse> Assets { get; }

        public ObservableCollection<IPopupMenuItem> AssetTypes { get; }

        public ObservableCollection<IPopupMenuItem> AssetGroups { get; }

        public ObservableCollection<IMenuItemModel> MenuItems { get; }

        public bool ShowNoResult
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool ShowNoAssets
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool ShowAssetList
        {
            get => Get<bool>();
            set => Set(value);
        }

        public bool IsFilterItemSelected
        {
            get => Get<bool>();
            set => Set(value);
        }
    }
}
