/*
 * Drives an asset's detail dashboard. On creation it takes the asset from the navigation data,
 * builds one card per ICardModule sorted by card type, fills each card, builds the action menu,
 * and on start scans only for the asset's device ID. The work is split across nested modules that
 * reach the shared view model through VM: each card module owns an observable data source and
 * refills it in InitCardContent, while menu modules expose MenuAction methods that
 * CmdSelectMenuItem dispatches to. Use-case callbacks in the menu modules reach card modules
 * through GetModule to refresh them. The lifecycle order is OnCreate, OnStart/OnStop pairs, then
 * OnDestroy.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Requests;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Common.Network;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Network.Error;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Enums;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Event;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Dashboard;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Menu;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Also registers itself as an API error handler, so access-denied failures from any API call
    /// made while the page is alive end up in OnApiCallFailure.
    /// </summary>
    public class AssetDashboardViewModel : CompositePageBaseViewModel, IApiErrorHandler
    {
        private readonly DashboardMenu _dashboardMenu;
        private readonly ScanSensorsUseCase _scanSensorUseCase;
        /// <summary>
        /// Used once in OnCreate to fill in the asset details when the navigation data brought an
        /// asset without properties.
        /// </summary>
        private readonly AssetRepository _assetRepo;
        private readonly PlantRepository _plantRepository;

        private readonly MeasurementUnitUtils _measurementUnitUtils;

        /// <summary>
        /// Loaded asynchronously in OnStart and read by AssetMenuModule when it builds
        /// commissioning parameters, so it stays null until that lookup has completed.
        /// </summary>
        private PlantResponse _plant;
        /// <summary>
        /// Latches after the first access-denied error so the "not accessible" popup is shown once
        /// per view model, however many calls fail.
        /// </summary>
        private bool _assetAccessDenied;

        /// <summary>
        /// The injected modules go to the base class, which makes them available through GetModule
        /// and GetModules. Each module registers its own commands in OnViewModelSet, next to the
        /// three commands created here.
        /// </summary>
        public AssetDashboardViewModel(DashboardMenu dashboardMenu, AssetRepository assetRepository,
            PlantRepository plantRepository, ScanSensorsUseCase scanSensorsUseCase,
            MeasurementUnitUtils measurementUnitUtils, IEnumerable<IAssetDashboardModule> modules) : base(modules)
        {
            _dashboardMenu = dashboardMenu;

            _assetRepo = assetRepository;
            _plantRepository = plantRepository;

            _scanSensorUseCase = scanSensorsUseCase;

            _measurementUnitUtils = measurementUnitUtils;

            // Created empty here and filled once by CreateCards in OnCreate. Modules later replace
            // entries in it but never add or remove cards.
            DashboardCards = new ObservableCollection<DashboardCard>();

            CreateCommand(CmdGoPictureFullScreenAsync);
            CreateCommand(CmdOpenInfoAsync);
            CreateCommand<DashboardMenuItem>(CmdSelectMenuItem);
        }

        /// <summary>
        /// The order of the steps matters. Cards must exist before InitCardsContent fills their
        /// data sources. Asset details and measurement units must be ready before content is built,
        /// because the fields read asset properties and unit symbols. The subscription is in place
        /// before the first fill so later updates are caught.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // The navigation data is expected to be AssetDashboardParameters. Any other object
            // makes the cast return null, and the next line then fails.
            var parameter = navigationData as AssetDashboardParameters;
            Asset = parameter.Asset;

            Logger.Log($"Asset {Asset.AssetName} detail page opened.", LogLevel.Debug);

            ApiInvoker.AddApiErrorHandler(this);

            CreateCards();
            // Only fetches details when the asset arrived without properties: a null or empty
            // property list triggers the load, while a populated list is used as it is.
            if (Asset.AssetProperties == null || !Asset.AssetProperties.Any())
                await _assetRepo.LoadAssetDetailAsync(Asset);

            MenuItems = await _dashboardMenu.BuildMenuAsync(Asset);
            await _measurementUnitUtils.InitializeAsync();
            MessagingUtils.Subscribe<AssetExtendedResponse>(this, "AssetUpdated", OnAssetUpdated);

            InitCardsContent();

            // The card to show comes from the caller. EventCardModule may later move the selection
            // away from the event card when the asset has no open events.
            SelectedCard = parameter.SelectedCard;

            // The two startup popups exclude each other. When the load-measurement popup is shown
            // (operational card selected and on-demand collection supported), the automatic
            // firmware-update check is skipped. Otherwise the firmware check runs with
            // isUserDemanded false.
            var isLoadMeasurementPopupShown = await this.GetModule<OperationalParamsCardModule>().ShowLoadMeasurementPopupAsync();
            if (!isLoadMeasurementPopupShown)
                this.GetModule<SensorMenuModule>().ShowFirmwareUpdate(false);
        }

        /// <summary>
        /// Pairs with OnStop: every start begins a sensor scan, and every stop ends it.
        /// </summary>
        public override async void OnStart()
        {
            base.OnStart();

            // Fetches the plant the asset belongs to. The menu module needs it for the
            // commissioning pages.
            _plant = await _plantRepository.GetPlantOfAssetAsync(Asset);

            // For an asset that is not communicating, the measurement status is rebuilt from the
            // asset alone, with null as the second argument.
            if (!Asset.IsCommunicating)
                Asset.MeasurementStatus = AssetUtils.BuildAssetStatus(Asset, null);

            StartScanning();
        }

        public override void OnStop()
        {
            base.OnStop();

            StopScanning();
        }

        /// <summary>
        /// Undoes what OnCreate and the modules set up: the message subscription, the API error
        /// handler registration, running sensor and nameplate use cases, and the dashboard menu.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();

            MessagingUtils.Unsubscribe<AssetExtendedResponse>(this, "AssetUpdated");
            ApiInvoker.RemoveApiErrorHandler(this);

            GetModule<SensorMenuModule>().Disconnect();
            GetModule<AssetMenuModule>().Disconnect();
            _dashboardMenu.Dispose();
        }

        /// <summary>
        /// Reacts to "AssetUpdated" messages. Only a message whose asset compares equal with == to
        /// this page's asset refreshes the cards, so updates for other assets are ignored.
        /// </summary>
        private void OnAssetUpdated(AssetExtendedResponse asset)
        {
            if (asset == Asset)
                InitCardsContent();
        }

        /// <summary>
        /// Offers the action to each menu module in turn and stops at the first one whose
        /// InvokeAction returns true. If no module claims the action, nothing happens.
        /// </summary>
        private void CmdSelectMenuItem(DashboardMenuItem selectedItem)
        {
            Logger.Log($"Selected Menu Item: {selectedItem.Action}", LogLevel.Debug);

            var menuModules = GetModules<IMenuModule>();
            foreach (var menuModule in menuModules)
            {
                if (menuModule.InvokeAction(selectedItem.Action))
                {
                    break;
                }
            }
        }

        private async Task CmdOpenInfoAsync()
        {
            await Popup.ShowAssetCardIconInfoPopupAsync(Asset);
        }

        /// <summary>
        /// Opens the full-screen picture only when the asset has an image. The image source is cast
        /// with as, so an object that is not a Xamarin.Forms ImageSource is passed on as null.
        /// </summary>
        private async Task CmdGoPictureFullScreenAsync()
        {
            if (Asset?.AssetImageSource != null)
            {
                // ButtonsEnabled false opens the picture page for viewing only.
                var data = new PictureDetailParameters()
                {
                    ButtonsEnabled = false,
                    Asset = Asset,
                    RequestedPictureType = AssetPictureType.AssetPicture,
                    PictureModel = new PictureModel(PictureConstants.AssetPicture, Asset.AssetType)
                    {
                        Title = Asset.AssetName,
                        ImageSource = Asset.AssetImageSource as global::Xamarin.Forms.ImageSource
                    },
                };
                await Navigation.GoPageAsync<IPictureDetailPage>(data);
            }
        }

        /// <summary>
        /// Scans only for this asset's device ID, with messages turned off. The method is async
        /// void, so callers do not wait for the scan.
        /// </summary>
        private async void StartScanning()
        {
            await _scanSensorUseCase.ExecuteAsync(new ScanSensorsUseCase.Parameters()
            {
                RequestedSensorIds = new[] { Asset.DeviceID },
                ShowMessages = false
            });
        }

        private void StopScanning()
        {
            _scanSensorUseCase.Stop();
        }

        /// <summary>
        /// Handles only AccessDenied. It returns true for every access-denied error, including
        /// repeats after the first, so those are treated as handled. Every other error code returns
        /// false and is left to other handlers.
        /// </summary>
        bool IApiErrorHandler.OnApiCallFailure(ApiCall apiCall, ApiError apiError)
        {
            if (apiError.ErrorCode == ApiErrorCode.AccessDenied)
            {
                if (_assetAccessDenied == false)
                {
                    _assetAccessDenied = true;

                    // The result callback ignores which button was pressed and always returns to
                    // the asset list page. The popup call is not awaited, so the handler returns
                    // at once.
                    Popup.ShowMessageAsync(Localization.GetString("AssetNotAccessible_Title"),
                        Localization.GetString("AssetNotAccessible_Descr"),
                        null, null,
                        (r) =>
                        {
                            // just return 
                            Navigation.ReturnPageAsync<IAssetListPage>(true);
                        },
                        true, true);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Asks every card module for its card and orders the cards by the DashboardCardType enum
        /// value, which fixes their display order.
        /// </summary>
        private void CreateCards()
        {
            var cards = GetModules<ICardModule>()
                .Select(p => p.GetDashboardCard())
                .OrderBy(p => p.Type)
                .ToList();

            DashboardCards.AddAll(cards);
        }

        /// <summary>
        /// Refills every card. This runs on creation, when an "AssetUpdated" message arrives for
        /// this asset, and after a firmware update finishes.
        /// </summary>
        private void InitCardsContent()
        {
            GetModules<ICardModule>().Foreach(p => p.InitCardContent());
        }

        public ObservableCollection<DashboardCard> DashboardCards { get; }

        /// <summary>
        /// Stored through the base Get/Set property bag, as are the properties below, so assigning
        /// a value raises the binding notification.
        /// </summary>
        public ObservableCollection<DashboardMenuItem> MenuItems
        {
            get => Get<ObservableCollection<DashboardMenuItem>>(nameof(MenuItems));
            set => Set(value, nameof(MenuItems));
        }

        public AssetExtendedResponse Asset
        {
            get => Get<AssetExtendedResponse>(nameof(Asset));
            set => Set(value, nameof(Asset));
        }

        public DashboardCardType SelectedCard
        {
            get => Get<DashboardCardType>(nameof(SelectedCard));
            set => Set(value, nameof(SelectedCard));
        }

        /// <summary>
        /// Filled by HistoryCardModule with every closing reason, then used as the list of filters
        /// for the history card.
        /// </summary>
        public List<IMenuItemModel> HistoryFilters
        {
            get => Get<List<IMenuItemModel>>(nameof(HistoryFilters));
            set => Set(value, nameof(HistoryFilters));
        }

        /// <summary>
        /// Passed back to HistoryCardModule.CmdFilterEventHistory when a closed event is added, so
        /// the active filter is applied again.
        /// </summary>
        public IMenuItemModel SelectedHistoryFilter
        {
            get => Get<IMenuItemModel>(nameof(SelectedHistoryFilter));
            set => Set(value, nameof(SelectedHistoryFilter));
        }

        /// <summary>
        /// Set by OperationalParamsCardModule from LoadMeasurementsUseCase.IsSupported for the
        /// asset's sensor type key.
        /// </summary>
        public bool IsLoadMeasurementsEnabled
        {
            get => Get<bool>(nameof(IsLoadMeasurementsEnabled));
            set => Set(value, nameof(IsLoadMeasurementsEnabled));
        }


        /// <summary>
        /// Provides default asset data.
        /// </summary>
        private class AssetCardModule : ViewModelModuleBase<AssetDashboardViewModel>, ICardModule, IAssetDashboardModule
        {
            /// <summary>
            /// Gives the asset properties that are enabled for an asset type; only these appear on
            /// the card.
            /// </summary>
            private readonly PackageDropRepository _packageDropRepo;
            /// <summary>
            /// One instance for the module's lifetime. The card built in GetDashboardCard keeps a
            /// reference to it, so filling its fields updates the card shown.
            /// </summary>
            private readonly DashboardAssetDataSource _assetDataSource;

            public AssetCardModule(PackageDropRepository packageDropRepository)
            {
                _packageDropRepo = packageDropRepository;
                _assetDataSource = new DashboardAssetDataSource();
            }

            protected override void OnViewModelSet()
            {
                VM.CreateCommand(CmdShowDescriptionAsync);
            }


            /// <summary>
            /// Called by AssetMenuModule after an edit page reports that the asset was changed.
            /// </summary>
            public void OnAssetDataUpdated()
            {
                InitCardContent();
            }

            private async Task CmdShowDescriptionAsync()
            {
                var descrTitle = Localization.GetString("Text_Description");
                var descrValue = VM.Asset.Description;

                await Popup.ShowMessageAsync(descrTitle, descrValue);
            }

            public DashboardCard GetDashboardCard()
            {
                return new DashboardCard(DashboardCardType.Asset, _assetDataSource);
            }

            /// <summary>
            /// Fills the asset card. The asset type label comes from the localized
            /// "Text_AssetType_" key for the asset type; when that key gives null, the server's
            /// type name is used, or "---" in debug mode. The property lists are rebuilt only when
            /// the asset has a property list and the package drop returns enabled properties for
            /// its type; otherwise the lists from the last fill stay as they are.
            /// </summary>
            public async void InitCardContent()
            {
                var asset = VM.Asset;
                var assetTypeName = Configuration.IsDebugMode ? "---" : asset.AssetTypeName;

                _assetDataSource.AssetType = Localization.GetString($"Text_AssetType_{asset.AssetType}") ?? assetTypeName;
                _assetDataSource.SerialNumber = asset.SerialNumber;
                _assetDataSource.Description = asset.Description;
                // Properties are only listed when the asset has a property list at all. Values are
                // then looked up in that list by property type.
                if (asset.AssetProperties != null)
                {
                    var enabledProperty = await _packageDropRepo.GetEnabledAssetPropertiesAsync(asset.AssetType);
                    if (enabledProperty != null && enabledProperty.Any())
                    {
                        var mandatoryList = new List<DashboardDataField>();
                        var optionalList = new List<DashboardDataField>();

                        // Builds one field for each enabled property, even when the asset has no
                        // value for it. In that case v is null and is still passed to GetValue.
                        foreach (var pro in enabledProperty)
                        {
                            var key = pro.AssetPropertyType;
                            var v = asset?.AssetProperties?.FirstOrDefault(p => p.AssetPropertyType == key)?.AssetPropertyValue;
                            // The unit group is null for properties without a measurement unit. It
                            // is passed to both conversion and unit-symbol lookup as it is.
                            int? uGroupId = pro.MeasurementUnitGroup?.MeasurementUnitGroupID;
                            var propertyName = Configuration.IsDebugMode ? "---" : pro.AssetPropertyName;
                            var field = new DashboardDataField()
                            {
                                Name = Localization.GetString(key) ?? propertyName,
                                Value = GetValue(key, v, uGroupId),
                                Metric = VM._measurementUnitUtils.GetUnitSymbol(uGroupId),
                                Format = StringUtils.CreateFormatForPrecision(pro.AssetPropertyPrecision),
                                DataType = DataTypeUtils.FromPropertyDataType(pro.AssetPropertyDataType),
                                SequenceNo = pro.AssetPropertySequenceNr,
                            };
                            // Properties are split by IsMandatory into two lists. Each list is
                            // then sorted by its own SequenceNo, so the two groups are ordered
                            // separately.
                            if (pro.IsMandatory)
                                mandatoryList.Add(field);
                            else
                                optionalList.Add(field);
                        }

                        // Clearing just before refilling replaces the displayed values in one
                        // step, after all fields have been built.
                        _assetDataSource.MandatoryValues.Clear();
                        _assetDataSource.MandatoryValues.AddAll(mandatoryList.OrderBy(p => p.SequenceNo));

                        _assetDataSource.OptionalValues.Clear();
                        _assetDataSource.OptionalValues.AddAll(optionalList.OrderBy(p => p.SequenceNo));
                    }
                }
            }

            /// <summary>
            /// The three mounting keys are mapped to localized short names through
            /// GetMountingValue. Every other value goes through the unit utilities as a metric
            /// value with a null target standard. The key strings must match the property type keys
            /// exactly.
            /// </summary>
            private string GetValue(string key, string value, int? unitGroupId)
                => key switch
                {
                    "AssetMountingType" => GetMountingValue(value),
                    "SensorMountingOrientation" => GetMountingValue(value),
                    "TerminalBoxPosition" => GetMountingValue(value),

                    _ => VM._measurementUnitUtils.GetConvertedValue
                         (
                            value: value,
                            unitGroupID: unitGroupId,
                            targetStandard: null,
                            sourceStandard: MeasurementUnitStandard.Metric
                         ),
                };

            /// <summary>
            /// The raw stored value becomes part of the localization key "MountingItemShort_" +
            /// value, so a value without a matching key gives whatever GetString returns for
            /// unknown keys.
            /// </summary>
            private string GetMountingValue(string value)
            {
                return Localization.GetString($"MountingItemShort_{value}");
            }
        }

        /// <summary>
        /// Base for the health and operational cards. Both build their fields from the asset's
        /// measurements and differ only in the IsHealthParameter flag they ask for.
        /// </summary>
        private class SensorParamsCardModule : ViewModelModuleBase<AssetDashboardViewModel>
        {
            /// <summary>
            /// Keeps only visible measurements whose IsHealthParameter equals the argument and
            /// orders them by MeasurementTypeSequenceNo. When the asset's Measurements is null, the
            /// null-conditional chain makes the result null, not an empty list.
            /// </summary>
            protected List<DashboardDataField> CreateAssetParametersList(bool isHealthParameter)
            {
                var collectedParameters = VM.Asset.Measurements?
                    .Where(p => p.IsHealthParameter == isHealthParameter && p.IsVisible)
                    .Select(p =>
                    {
                        // Display name: the localized measurement type code first, then the
                        // server's name, or "---" in debug mode.
                        var fallbackName = Configuration.IsDebugMode ? "---" : p.MeasurementTypeName;

                        var field = new DashboardDataField()
                        {
                            Name = Localization.GetString(p.MeasurementTypeCode) ?? fallbackName,
                            Value = GetConvertedValue(p),
                            Status = (AssetHealthStatus)(isHealthParameter ? (int)(p?.HealthStatus?.HealthCode ?? 0) : 0),
                            Metric = VM._measurementUnitUtils.GetUnitSymbol(p.MeasurementTypeUnitGroupID),
                            Format = StringUtils.CreateFormatForPrecision(p.MeasurementTypePrecision),
                            QualityFlag = p.QualityFlag,
                            DataType = DataType.Decimal,
                            SequenceNo = p.MeasurementTypeSequenceNo,
                        };

                        return field;
                    })
                    .OrderBy(p => p.SequenceNo)
                    .ToList();

                return collectedParameters;
            }

            /// <summary>
            /// Applies the calibration offset before unit conversion. For example, "12.5" with
            /// calibration enabled and an offset of 0.3 becomes 12.8. With calibration disabled, or
            /// a null offset, 0 is added. A value that does not parse as a double is passed to the
            /// converter unchanged.
            /// </summary>
            private string GetConvertedValue(AssetMeasurementResponse measurement)
            {
                var value = measurement.MeasurementValue;
                if (ParseUtils.TryParseDouble(value, out var doubleValue))
                {
                    double? measurementCalibration = measurement.IsCalibrationEnabled ? measurement.MeasurementCalibration : default;
                    double calibratedMeasurement = doubleValue + (measurementCalibration ?? 0);
                    // The calibrated number goes back to a string because the unit converter takes
                    // string values. double.ToString uses the current culture.
                    value = calibratedMeasurement.ToString();
                }

                var displayValue = VM._measurementUnitUtils.GetConvertedValue
                (
                    value: value,
                    unitGroupID: measurement.MeasurementTypeUnitGroupID,
                    targetStandard: null,
                    sourceStandard: MeasurementUnitStandard.Metric
                );

                return displayValue;
            }
        }

        /// <summary>
        /// Owns the list of open events for this asset and the commands that add, comment on,
        /// dismiss or request support for an event.
        /// </summary>
        private class EventCardModule : EventBaseModule, ICardModule, IAssetDashboardModule, AddEventUseCase.ICallback
        {
            private readonly AddEventUseCase _addEventUseCase;
            private readonly EventLogCommentOrDismissUseCase _eventLogCommentUseCase;
            private readonly EventLogRequestSupportUseCase _eventLogRequestSupportUseCase;

            /// <summary>
            /// Holds open events newest first. Each entry's EventLogIDList is what the comment
            /// commands search for the requested event ID.
            /// </summary>
            private readonly ObservableCollection<EventLogResponse> _eventDataSource;
            private readonly EventRepository _eventRepo;

            /// <summary>
            /// The card most recently returned by GetDashboardCard. The dismiss flow uses it to
            /// find the card's index in DashboardCards.
            /// </summary>
            private DashboardCard _eventCard;

            public EventCardModule(
                AddEventUseCase addEventUseCase,
                EventLogCommentOrDismissUseCase eventLogCommentOrDismissUseCase,
                EventLogRequestSupportUseCase eventLogRequestSupportUseCase,
                EventRepository eventRepository)
            {
                _addEventUseCase = addEventUseCase;
                _eventLogCommentUseCase = eventLogCommentOrDismissUseCase;
                _eventLogRequestSupportUseCase = eventLogRequestSupportUseCase;

                _eventRepo = eventRepository;

                _eventDataSource = new ObservableCollection<EventLogResponse>();
            }

            protected override void OnViewModelSet()
            {
                VM.CreateCommand(CmdAddNewEventAsync);
                VM.CreateCommand<EventLogCommentRequest>(CmdDismissEventLogAsync);
                VM.CreateCommand<EventLogCommentRequest>(CmdPostCommentAsync);
                VM.CreateCommand<EventLogCommentRequest>(CmdRequestSupportAsync);
            }

            private async Task CmdAddNewEventAsync()
            {
                await _addEventUseCase.ExecuteAsync(new AddEventUseCase.Parameter { Asset = VM.Asset }, this);
            }

            /// <summary>
            /// Called by AddEventUseCase when an event was created. It makes sure the event's ID
            /// list holds at least its own EventLogId: a null list is replaced by a one-item list,
            /// and an empty list gets the ID added. Without this, the comment and dismiss commands
            /// could not find the new event. The event is inserted at the top, which matches the
            /// newest-first order.
            /// </summary>
            void AddEventUseCase.ICallback.OnAddEventSuccess(EventLogResponse response)
            {
                if (response.EventLogIDList == null)
                {
                    response.EventLogIDList = new List<long> { response.EventLogId };
                }
                else if (!response.EventLogIDList.Any())
                {
                    response.EventLogIDList.Add(response.EventLogId);
                }
                _eventDataSource.Insert(0, response);
            }

            /// <summary>
            /// Works only online. Invalid and FalseAlarm are removed from the reasons offered, and
            /// a non-empty closing comment from the popup overrides the request's comment. The
            /// target event is found by searching each open event's ID list for the request's
            /// EventLogID.
            /// </summary>
            private async Task CmdDismissEventLogAsync(EventLogCommentRequest comment)
            {
                if (Connectivity.IsNetworkAvailable())
                {
                    await Popup.ShowEventClosingReasonPopupAsync(GetEventClosingReasons(true), async (result, reason, closingComment) =>
                    {
                        if (result == DialogResult.Ok)
                        {
                            if (!string.IsNullOrEmpty(closingComment))
                                comment.Comment = closingComment;

                            var selectedEvent = _eventDataSource.FirstOrDefault(p => p.EventLogIDList?.Contains(comment.EventLogID) ?? false);
                            // The success callback runs only after the use case succeeds. It moves
                            // the event from the open list to history, stores the chosen reason on
                            // it, and shows a short confirmation.
                            await _eventLogCommentUseCase.ExecuteAsync(new EventLogCommentOrDismissUseCase.Parameters { EventLog = selectedEvent, EventLogComment = comment, IsDismissEnabled = true, ClosingReason = reason }, () =>
                            {
                                _eventDataSource.Remove(selectedEvent);
                                selectedEvent.ClosingReason = reason;
                                Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Text_CloseEventSuccess"));
                                // Replaces the event card at its index with a new DashboardCard
                                // over the same data source. GetDashboardCard also updates
                                // _eventCard, so the next dismissal finds the new card.
                                var cardIndex = VM.DashboardCards.IndexOf(_eventCard);
                                VM.DashboardCards[cardIndex] = GetDashboardCard();
                                // Hands the closed event to the history card, which inserts it by
                                // measurement time and applies the current filter again.
                                VM.GetModule<HistoryCardModule>().AddEvent(selectedEvent);
                            });
                        }
                    });
                }
                else
                {
                    await Popup.ShowMessageAsync(Localization.GetString("Title_DismissEvent"), Localization.GetString("Error_NetworkNotAvailable"));
                }
            }

            /// <summary>
            /// Same lookup as dismissing, but with IsDismissEnabled false and no success callback,
            /// so the event stays in the open list.
            /// </summary>
            private async Task CmdPostCommentAsync(EventLogCommentRequest comment)
            {
                if (Connectivity.IsNetworkAvailable())
                {
                    var selectedEvent = _eventDataSource.FirstOrDefault(p => p.EventLogIDList?.Contains(comment.EventLogID) ?? false);
                    await _eventLogCommentUseCase.ExecuteAsync(new EventLogCommentOrDismissUseCase.Parameters { EventLog = selectedEvent, EventLogComment = comment, IsDismissEnabled = false }, null);
                }
                else
                {
                    await Popup.ShowMessageAsync(Localization.GetString("Title_AddComment"), Localization.GetString("Error_NetworkNotAvailable"));
                }
            }

            /// <summary>
            /// Requests support for the event found in the open list by its ID. Without a network,
            /// only an error popup is shown.
            /// </summary>
            private async Task CmdRequestSupportAsync(EventLogCommentRequest comment)
            {
                if (Connectivity.IsNetworkAvailable())
                {
                    var selectedEvent = _eventDataSource.FirstOrDefault(p => p.EventLogIDList?.Contains(comment.EventLogID) ?? false);
                    await _eventLogRequestSupportUseCase.ExecuteAsync(new EventLogRequestSupportUseCase.Parameters { EventLog = selectedEvent, EventLogComment = comment }, null);
                }
                else
                {
                    await Popup.ShowMessageAsync(Localization.GetString("Title_RequestSupport"), Localization.GetString("Error_NetworkNotAvailable"));
                }
            }

            public DashboardCard GetDashboardCard()
            {
                return _eventCard = new DashboardCard(DashboardCardType.Event, _eventDataSource);
            }

            /// <summary>
            /// Clears the open events, loads those for this asset that are not closed, and orders
            /// them by creation time, then by measurement time, newest first. When there are none
            /// and the event card is selected, the selection moves to the health parameter card.
            /// </summary>
            public async void InitCardContent()
            {
                _eventDataSource.Clear();
                var events = await _eventRepo.FindAllAsync(p => p.AssetID == VM.Asset.AssetID && p.IsClosed == false);
                if (events.Any())
                    _eventDataSource.AddAll(events.OrderByDescending(e => e.EventLogCreatedOn).ThenByDescending(e => e.MeasurementCreatedOn));
                else if (VM.SelectedCard == DashboardCardType.Event)
                    VM.SelectedCard = DashboardCardType.HealthParameter;
            }
        }

        /// <summary>
        /// Shared by the event and history cards for building the closing-reason menu items.
        /// </summary>
        public class EventBaseModule : ViewModelModuleBase<AssetDashboardViewModel>
        {
            /// <summary>
            /// Lists the values of EventClosingReason in the order Enum.GetValues returns them.
            /// With the flag set, Invalid and FalseAlarm are removed, as when the user picks a
            /// reason to close an event. Each item carries the reason's numeric value as Id, the
            /// localized name as Label and the localized description as UniqueId.
            /// </summary>
            protected List<IMenuItemModel> GetEventClosingReasons(bool excludeInvalidsToBeSelected)
            {
                var closingReasons = Enum.GetValues(typeof(EventClosingReason)).Cast<EventClosingReason>().ToList();

                if (excludeInvalidsToBeSelected)
                {
                    new[] { EventClosingReason.Invalid, EventClosingReason.FalseAlarm }.Foreach(p => closingReasons.Remove(p));
                }

                var reasons = closingReasons.Select(p => new MenuItemModel(null, -1)
                {
                    Label = Localization.GetString($"EventClosingReason_Name_{p}"),
                    UniqueId = Localization.GetString($"EventClosingReason_Descr_{p}"),
                    Id = (int)p,
                    Type = MenuItemType.ClosingReason
                }).OfType<IMenuItemModel>()
                  .ToList();

                return reasons;
            }
        }

        /// <summary>
        /// Shows the asset's health parameters, with the status taken from each measurement's
        /// health code.
        /// </summary>
        private class HealthParamsCardModule : SensorParamsCardModule, ICardModule, IAssetDashboardModule
        {
            private readonly ObservableCollection<DashboardDataField> _healthParameterDataSource;

            public HealthParamsCardModule()
            {
                _healthParameterDataSource = new ObservableCollection<DashboardDataField>();
            }

            public DashboardCard GetDashboardCard()
            {
                return new DashboardCard(DashboardCardType.HealthParameter, _healthParameterDataSource);
            }

            /// <summary>
            /// Rebuilt from the asset's current measurements: at creation, when an "AssetUpdated"
            /// message arrives, and after a measurement load succeeds.
            /// </summary>
            public void InitCardContent()
            {
                _healthParameterDataSource.Clear();

                var data = CreateAssetParametersList(isHealthParameter: true);
                _healthParameterDataSource.AddAll(data);
            }
        }

        /// <summary>
        /// Keeps every closed event for the asset in _allClosedEvents and shows a filtered view of
        /// it in _historyDataSource.
        /// </summary>
        private class HistoryCardModule : EventBaseModule, ICardModule, IAssetDashboardModule
        {
            private readonly EventRepository _eventRepo;
            private readonly ObservableCollection<EventLogResponse> _historyDataSource;
            /// <summary>
            /// Null until the first InitCardContent has finished its repository query. AddEvent and
            /// CmdFilterEventHistory both rely on it having been filled.
            /// </summary>
            private List<EventLogResponse> _allClosedEvents;

            public HistoryCardModule(EventRepository eventRepository)
            {
                _eventRepo = eventRepository;

                _historyDataSource = new ObservableCollection<EventLogResponse>();
            }

            protected override void OnViewModelSet()
            {
                VM.CreateCommand<IMenuItemModel>(CmdFilterEventHistory);
            }

            /// <summary>
            /// Inserts before the first entry with an earlier measurement time, so the list stays
            /// newest first by that time. For example, with measurement times 10:00, 08:00 and
            /// 06:00, a new event at 07:00 gets index 2 and lands between 08:00 and 06:00. If no
            /// entry is earlier, FindIndex returns -1 and the event is appended.
            /// </summary>
            public void AddEvent(EventLogResponse eventLog)
            {
                var insertBefore = _allClosedEvents.ToList().FindIndex(p => (p.MeasurementCreatedOn < eventLog.MeasurementCreatedOn));

                if (insertBefore < 0)
                    _allClosedEvents.Add(eventLog);
                else
                    _allClosedEvents.Insert(insertBefore, eventLog);

                // Applies the currently selected filter again, so the new event shows only if it
                // matches.
                CmdFilterEventHistory(VM.SelectedHistoryFilter);
            }

            /// <summary>
            /// The selected menu item's Id is the EventClosingReason value. Invalid works as "show
            /// all". Any other reason shows only closed events with that ClosingReason.
            /// </summary>
            private void CmdFilterEventHistory(IMenuItemModel selectedItem)
            {
                _historyDataSource.Clear();

                var closingReason = (EventClosingReason)selectedItem.Id;
                if (closingReason == EventClosingReason.Invalid)
                {
                    _historyDataSource.AddAll(_allClosedEvents);
                }
                else
                {
                    var filterList = _allClosedEvents.Where(p => p.ClosingReason == closingReason);

                    _historyDataSource.AddAll(filterList);
                }
            }

            public DashboardCard GetDashboardCard()
            {
                return new DashboardCard(DashboardCardType.History, _historyDataSource);
            }

            /// <summary>
            /// Sets the filter list to every closing reason, including Invalid and FalseAlarm, and
            /// selects the first one in enum order. Then it loads the asset's closed events, newest
            /// first by creation time, then by measurement time. The full list is shown without
            /// applying the selected filter.
            /// </summary>
            public async void InitCardContent()
            {
                VM.HistoryFilters = GetEventClosingReasons(excludeInvalidsToBeSelected: false);
                VM.SelectedHistoryFilter = VM.HistoryFilters.FirstOrDefault();

                _historyDataSource.Clear();
                var allClosedEvents = await _eventRepo.FindAllAsync(p => p.AssetID == VM.Asset.AssetID && p.IsClosed == true);
                _allClosedEvents = allClosedEvents.OrderByDescending(e => e.EventLogCreatedOn).ThenByDescending(e => e.MeasurementCreatedOn).ToList();
                _historyDataSource.AddAll(_allClosedEvents);
            }
        }

        /// <summary>
        /// Shows operational parameters and owns the load-measurement prompt and the trend-data
        /// command.
        /// </summary>
        private class OperationalParamsCardModule : SensorParamsCardModule, ICardModule, IAssetDashboardModule
        {
            private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
            private readonly ObservableCollection<DashboardDataField> _operationalParameterDataSource;

            public OperationalParamsCardModule(LoadMeasurementsUseCase loadMeasurementsUseCase)
            {
                _loadMeasurementsUseCase = loadMeasurementsUseCase;

                _operationalParameterDataSource = new ObservableCollection<DashboardDataField>();
            }

            protected override void OnViewModelSet()
            {
                VM.CreateCommand(CmdLoadMeasurement);
                VM.CreateCommand(CmdShowTrendDataAsync);
            }

            private void CmdLoadMeasurement()
            {
                VM.GetModule<SensorMenuModule>().LoadMeasurements();
            }

            /// <summary>
            /// Returns true whenever the popup is shown, whichever button is pressed. OnCreate uses
            /// that result to skip the automatic firmware check. The popup appears only when the
            /// operational card is selected and the sensor's firmware supports
            /// "OnDemandDataCollectionRequest".
            /// </summary>
            public async Task<bool> ShowLoadMeasurementPopupAsync()
            {
                var onDemandMeasurementSupported = await SensorFeatureUtils.HasFeatureAsync(VM.Asset.SensorType, VM.Asset.FirmwareVersion, "OnDemandDataCollectionRequest");

                if (VM.SelectedCard == DashboardCardType.OperationalParameter && onDemandMeasurementSupported)
                {
                    await Popup.ShowMessageAsync(
                        Localization.GetString("Text_LoadMeasurement"),
                        Localization.GetString("Load_Measurement_Popup_Message"),
                        Localization.GetString("Button_Skip"),
                        Localization.GetString("Text_Load"),
                        (dialogResult) =>
                        {
                            // Only an Ok result starts loading; any other result closes the popup
                            // and does nothing more.
                            if (dialogResult == DialogResult.Ok)
                            {
                                CmdLoadMeasurement();
                            }
                        }, false, true);

                    return true;
                }

                return false;
            }

            /// <summary>
            /// Trend data needs the network. Offline, only an error popup is shown and no
            /// navigation happens.
            /// </summary>
            private async Task CmdShowTrendDataAsync()
            {
                if (Connectivity.IsNetworkAvailable())
                {
                    await Navigation.GoPageAsync<ITrendDataPage>(VM.Asset);
                }
                else
                {
                    await Popup.ShowMessageAsync(Localization.GetString("Title_TrendData"), Localization.GetString("Error_NetworkNotAvailable"));
                }
            }

            public DashboardCard GetDashboardCard()
            {
                return new DashboardCard(DashboardCardType.OperationalParameter, _operationalParameterDataSource);
            }

            /// <summary>
            /// Also updates whether the load-measurement action is enabled, because the result
            /// depends on the asset's sensor type key, which can change.
            /// </summary>
            public void InitCardContent()
            {
                _operationalParameterDataSource.Clear();

                var data = CreateAssetParametersList(isHealthParameter: false);
                _operationalParameterDataSource.AddAll(data);

                VM.IsLoadMeasurementsEnabled = IsLoadMeasurementsSupported();
            }

            private bool IsLoadMeasurementsSupported()
            {
                return _loadMeasurementsUseCase.IsSupported(VM.Asset.SensorTypeKey);
            }
        }

        /// <summary>
        /// Shows sensor identity, subscription, visible properties and firmware features in one
        /// list ordered by sequence number.
        /// </summary>
        private class SensorCardModule : ViewModelModuleBase<AssetDashboardViewModel>, ICardModule, IAssetDashboardModule
        {
            private readonly ObservableCollection<DashboardDataField> _sensorDataSource;
            private readonly PackageDropRepository _packageDropRepo;

            /// <summary>
            /// The sensor, its type record and the firmware details are cached by InitCardContent,
            /// then read by the Add helpers that run right after it.
            /// </summary>
            private SensorDetailsResponse _sensor;
            private SensorTypeResponse _sensorType;
            private FirmwareDetailsResponse _fwDetails;

            public SensorCardModule(PackageDropRepository packageDropRepository)
            {
                _packageDropRepo = packageDropRepository;
                _sensorDataSource = new ObservableCollection<DashboardDataField>();
            }

            protected override void OnViewModelSet()
            {
                VM.CreateCommand<object>(CmdShowSensorItemDetailAsync);
                VM.CreateCommand(CmdUpdateFirmware);
            }

            /// <summary>
            /// Only firmware features open a detail view, and only PowerSavingMode has one. Any
            /// other data context does nothing.
            /// </summary>
            private async Task CmdShowSensorItemDetailAsync(object dataContext)
            {
                if (dataContext is FirmwareSensorFeatureResponse feature)
                {
                    switch (feature.FeatureTypeKey)
                    {
                        case "PowerSavingMode":
                            await ShowPowerSavingDetailAsync();
                            break;
                    }
                }
            }

            private void CmdUpdateFirmware()
            {
                VM.GetModule<SensorMenuModule>().ShowFirmwareUpdate();
            }

            /// <summary>
            /// Refills the card and updates the dashboard menu, since replacing or syncing a sensor
            /// can change which actions apply.
            /// </summary>
            public async void OnSensorDataUpdated()
            {
                InitCardContent();
                await VM._dashboardMenu.UpdateMenuAsync(true);
            }

            public DashboardCard GetDashboardCard()
            {
                return new DashboardCard(DashboardCardType.Sensor, _sensorDataSource);
            }

            /// <summary>
            /// Clears the card first, then waits for the sensor type and firmware details, then
            /// adds the groups. Main information and subscription fields keep the default sequence
            /// -1, so they come before properties and features with higher sequence numbers.
            /// </summary>
            public async void InitCardContent()
            {
                _sensorDataSource.Clear();

                // The sensor comes from the asset with a null check, but the next two lines read
                // VM.Asset directly.
                _sensor = VM.Asset?.Sensor;
                _sensorType = await _packageDropRepo.GetSensorTypeAsync(VM.Asset.SensorType);
                _fwDetails = await FirmwareRepositoryUtils.GetFirmwareDetailsAsync(VM.Asset.SensorType, VM.Asset.FirmwareVersion);

                AddMainInformations();
                AddSensorSubscription();
                AddSensorProperties();
                AddSensorFeatures();
            }


            private void AddMainInformations()
            {
                Add(titleKey: "Text_SensorIdentifier", value: _sensor?.SensorIdentifier);
                Add(titleKey: "Text_SensorType", value: _sensorType?.Description);
                Add(titleKey: "Text_FirmwareVersion", value: _sensor?.FirmwareVersion);
                Add(titleKey: "Text_HardwareRevision", value: _sensor?.Hardware?.HardwareRevisionName);
            }

            /// <summary>
            /// The subscription name is always added. The expiration date is added only when
            /// IsBasicSubscription is false; when the subscription is null, the comparison null ==
            /// false is false, so no date row is added. A missing end date is shown as an empty
            /// string.
            /// </summary>
            private void AddSensorSubscription()
            {
                var subscription = _sensor?.Subscription;

                Add(titleKey: "Text_SubscriptionName", value: subscription?.SubscriptionLevel?.Description);
                if (subscription?.IsBasicSubscription == false)
                {
                    var value = subscription?.EndDate?.ToLocalTime().ToStringCultureSafe() ?? string.Empty;
                    Add(titleKey: "Text_SubscriptionExpirationDate", value: value);
                }
            }

            /// <summary>
            /// Adds only properties marked visible, each under its own sequence number and with the
            /// property itself as data context. None of them has a detail view.
            /// </summary>
            private void AddSensorProperties()
            {
                _sensor?.Properties?
                    .Where(p => p.PropertyIsVisible)
                    .Foreach(p => Add(titleKey: $"SensorProperty_{p.PropertyKey}", value: p.PropertyValue, dataType: DataTypeUtils.FromPropertyDataType(p.PropertyDataType), sequenceNo: p.PropertyKeySequenceNo, fallbackName: p.PropertyName, hasDetail: false, dataContext: p));
            }

            /// <summary>
            /// For each visible firmware feature, the current value is looked up in the sensor's
            /// feature list by key. A missing value reaches the formatter as null.
            /// </summary>
            private void AddSensorFeatures()
            {
                _fwDetails?.SensorFeatures?
                    .Where(IsFeatureVisible)
                    .Foreach(p =>
                    {
                        var rawValue = _sensor?.Features?.FirstOrDefault(f => f.FeatureKey == p.FeatureTypeKey)?.FeatureValue;
                        var formattedValue = FormatFeatureValue(p.FeatureTypeKey, rawValue);
                        Add(titleKey: $"SensorFeature_{p.FeatureTypeKey}", value: formattedValue, sequenceNo: p.FeatureKeySequenceNo, fallbackName: p.FeatureTypeName, hasDetail: HasDetail(p.FeatureTypeKey, rawValue), dataContext: p);
                    });
            }

            /// <summary>
            /// A feature is listed only when it is both enabled and visible; "BatteryPercentage" is
            /// never listed.
            /// </summary>
            private bool IsFeatureVisible(FirmwareSensorFeatureResponse feature)
            {
                var hideableFeatures = new List<string>
                {
                    "BatteryPercentage"
                };

                return
                    feature.IsEnabled &&
                    feature.IsVisible &&
                    !hideableFeatures.Contains(feature.FeatureTypeKey);
            }

            /// <summary>
            /// Picks a formatter by feature key and otherwise falls back to FormatDefault. The key
            /// strings must match FeatureTypeKey exactly.
            /// </summary>
            private string FormatFeatureValue(string featureKey, object featureValue)
            {
                return featureKey switch
                {
                    "SensorMeasurementInterval" => FormatTimeSpan(featureValue),
                    "PowerSavingMode" => FormatIsEnabled(featureValue),
                    "EnableSpeedSync" => FormatIsEnabled(featureValue),
                    "OperatingMode" => FormatOperatingMode(featureValue),
                    "MeasuredCurrent" => FormatMeasuredCurrent(featureValue),
                    "AccelerometerRangeConfiguration" => FormatAccelerometerRange(featureValue),
                    "WirelessHART" => FormatHexNumber(featureValue),
                    "JoinKey" => FormatWHJoinKey(featureValue),
                    "RawDataCollectionRequest" => FormatCollectionRequest(featureValue),
                    "OnDemandDataCollectionRequest" => FormatCollectionRequest(featureValue),
                    "RawDataCollectionResponseMessage" => FormatCollectionResponseMassage(featureValue),
                    "OnDemandDataCollectionResponseMessage" => FormatCollectionResponseMassage(featureValue),
                    "SensorRSSIValue" => FormatSensorToGatewayRSSIValue(featureValue),
                    "RunningStateCalibration" => FormatRunningStateCalibration(featureValue),
                    _ => FormatDefault(featureValue),
                };
            }

            /// <summary>
            /// Only primitive types and strings are turned into text. Anything else, including
            /// null, gives null.
            /// </summary>
            private string FormatDefault(object featureValue)
            {
                if (featureValue != null)
                {
                    var valueType = featureValue.GetType();
                    if (valueType.IsPrimitive || valueType.Equals(typeof(string)))
                        return featureValue.ToString();
                }

                return null;
            }

            /// <summary>
            /// The value is a number of minutes. For example, "90" becomes a TimeSpan of 1 hour 30
            /// minutes before it is turned into readable text. A value that does not parse gives
            /// "-".
            /// </summary>
            private string FormatTimeSpan(object featureValue)
            {
                return ParseUtils.TryParseDouble(featureValue?.ToString(), out double value)
                    ? DateDisplayUtils.TimeSpanToReadableText(TimeSpan.FromMinutes(value))
                    : "-";
            }

            /// <summary>
            /// A value that ParseBoolean reads as false, including null, is shown as disabled.
            /// </summary>
            private string FormatIsEnabled(object featureValue)
            {
                return ParseUtils.ParseBoolean(featureValue?.ToString())
                    ? Localization.GetString("Text_Enabled")
                    : Localization.GetString("Text_Disabled");
            }

            private string FormatHexNumber(object featureValue)
            {
                var intValue = ParseUtils.ParseInt(featureValue?.ToString());
                return $"0x{LocalizeUtils.ToString(intValue, "X")}";
            }

            /// <summary>
            /// The parsed integer is cast to OperatingMode and used in the localization key
            /// "OpMode_Popup_" + the enum name.
            /// </summary>
            private string FormatOperatingMode(object featureValue)
            {
                var opMode = (OperatingMode)ParseUtils.ParseInt(featureValue?.ToString());
                return Localization.GetString($"OpMode_Popup_{opMode}");
            }

            /// <summary>
            /// Null is checked after parsing, so a null value gives "-" and the parsed range is not
            /// used.
            /// </summary>
            private string FormatAccelerometerRange(object featureValue)
            {
                var accRange = (AccelerometerRange)ParseUtils.ParseInt(featureValue?.ToString());
                return featureValue != null ? Localization.GetString($"AccelerometerRange_{accRange}") : "-";
            }

            /// <summary>
            /// Zero is treated as "no value" and gives null. Any other value is formatted with one
            /// decimal and followed by the unit symbol of unit group 9.
            /// </summary>
            private string FormatMeasuredCurrent(object featureValue)
            {
                var measuredCurrent = ParseUtils.ParseFloat(featureValue?.ToString());
                if (measuredCurrent != 0)
                {
                    string unit = VM._measurementUnitUtils.GetUnitSymbol(9);
                    return LocalizeUtils.ToString(measuredCurrent, "F1") + " " + unit;
                }
                return null;
            }

            /// <summary>
            /// Splits the join key text into dash-separated chunks of 8 characters with hex letters
            /// upper-cased. A null value gives null.
            /// </summary>
            private string FormatWHJoinKey(object featureValue)
            {
                return featureValue?.ToString()?.GetDashedValue(convertHexToUpper: true, chunkSize: 8);
            }

            private string FormatCollectionRequest(object featureValue)
            {
                var requestValue = (RawDataCollectionRequestValue)ParseUtils.ParseInt(featureValue?.ToString());
                return Localization.GetString($"CollectionRequest_{requestValue}");
            }

            /// <summary>
            /// Unlike FormatCollectionRequest, this checks for a null value and gives "-" for it.
            /// </summary>
            private string FormatCollectionResponseMassage(object featureValue)
            {
                var requestValue = (OnDemandCollectionStatus)ParseUtils.ParseInt(featureValue?.ToString());
                return featureValue != null ? Localization.GetString($"CollectionResponseMessage_{requestValue}") : "-";
            }

            /// <summary>
            /// Expects an RSSIValueFeatureModel object, not text. Any other type or null gives "-".
            /// </summary>
            private string FormatSensorToGatewayRSSIValue(object featureValue)
            {
                var model = featureValue as RSSIValueFeatureModel;
                return model != null ? $"{model.RSSIValue} dBm" : "-";
            }

            /// <summary>
            /// Zero, which includes a value that is null or fails to parse, gives "-". Other values
            /// are followed by " g RMS".
            /// </summary>
            private string FormatRunningStateCalibration(object featureValue)
            {
                var value = ParseUtils.ParseFloat(featureValue?.ToString());
                return value != 0 ? $"{value} g RMS" : "-";
            }

            /// <summary>
            /// Only an enabled PowerSavingMode feature gets a detail link, which leads through
            /// CmdShowSensorItemDetailAsync to ShowPowerSavingDetailAsync.
            /// </summary>
            private bool HasDetail(string featureKey, object featureValue)
            {
                return featureKey switch
                {
                    "PowerSavingMode" => ParseUtils.ParseBoolean(featureValue?.ToString()),
                    _ => false,
                };
            }

            /// <summary>
            /// Shows the asset's weekly power-saving schedule as editable. The bottom button sends
            /// the settings through SensorMenuModule.SaveBatteryPower.
            /// </summary>
            private async Task ShowPowerSavingDetailAsync()
            {
                var schedule = VM.Asset.GetPowerSavingConfiguration()?.WeeklySchedule;

                await Popup.ShowPowerSavingWeekDetailsAsync(schedule, readOnly: false, btnBottomClick: (s, e) =>
                {
                    // submit changes to sensor
                    VM.GetModule<SensorMenuModule>().SaveBatteryPower();
                });
            }

            /// <summary>
            /// Keeps the list sorted by sequence number: the new field goes before the first
            /// existing field with a higher number, or at the end. Equal numbers keep the order
            /// they were added in. For example, with sequences -1, -1, 3 and 5 present, a field
            /// with 4 goes at index 3, and another -1 goes at index 2, before the 3.
            /// </summary>
            private void Add(string titleKey, object value, DataType dataType = DataType.Text, string format = null, int sequenceNo = -1, string fallbackName = null, bool hasDetail = false, object dataContext = null)
            {
                var index = _sensorDataSource.ToList().FindIndex(p => sequenceNo < p.SequenceNo);
                if (index == -1)
                    index = _sensorDataSource.Count;

                // In debug mode every fallback name becomes "---", so a missing localization key
                // shows up at once.
                if (Configuration.IsDebugMode)
                    fallbackName = "---";

                _sensorDataSource.Insert(index, new DashboardDataField()
                {
                    Name = Localization.GetString(titleKey) ?? fallbackName,
                    Value = value,
                    DataType = dataType,
                    Format = format,
                    SequenceNo = sequenceNo,
                    HasDetail = hasDetail,
                    DataContext = dataContext,
                });
            }
        }

        /// <summary>
        /// Handles asset-level menu actions. Most of them open a page with the asset, or run a use
        /// case on it.
        /// </summary>
        private class AssetMenuModule : MenuModuleBase, ReadNameplateUseCase.ICallback
        {
            private readonly TakeResponsibilityUseCase _takeResponsibilityUseCase;
            private readonly AssetFavoriteUseCase _assetFavoriteUseCase;
            private readonly AddLabelUseCase _addLabelUseCase;
            private readonly DeleteAssetUseCase _deleteAssetUseCase;
            private readonly ReadNameplateUseCase _readNameplateUseCase;
            /// <summary>
            /// Set by each action before BuildCommissioningParams reads it, so the next page gets
            /// the scenario of the last action started.
            /// </summary>
            private CommissioningScenario _commissioningScenario;

            public AssetMenuModule(
                TakeResponsibilityUseCase takeResponsibilityUseCase,
                AssetFavoriteUseCase assetFavoriteUseCase,
                AddLabelUseCase addLabelUseCase,
                DeleteAssetUseCase deleteAssetUseCase,
                ReadNameplateUseCase readNameplateUseCase)
            {
                _takeResponsibilityUseCase = takeResponsibilityUseCase;
                _assetFavoriteUseCase = assetFavoriteUseCase;
                _addLabelUseCase = addLabelUseCase;
                _deleteAssetUseCase = deleteAssetUseCase;
                _readNameplateUseCase = readNameplateUseCase;
            }

            /// <summary>
            /// Stops a nameplate read left open. It is called from OnDestroy and whenever an edit
            /// page returns.
            /// </summary>
            public void Disconnect()
            {
                _readNameplateUseCase.Stop();
            }

            /// <summary>
            /// Runs inside BluetoothUtils.InvokeBleOperationAsync with the asset's sensor range and
            /// makes the signed-in user responsible for the asset.
            /// </summary>
            [MenuAction(DashboardMenuAction.TakeResponsibility)]
            public async void TakeAssetResponsibility()
            {
                await BluetoothUtils.InvokeBleOperationAsync(async () =>
                {
                    await _takeResponsibilityUseCase.ExecuteAsync(new TakeResponsibilityUseCase.Parameter
                    {
                        Asset = VM.Asset,
                        AssetResponsibleId = SessionStore.AuthSession.UserId,
                        AssetResponsibleName = SessionStore.EmailAddress
                    });
                }, sensorRange: VM.Asset.SensorRange);
            }

            [MenuAction(DashboardMenuAction.AddToFavorites)]
            public async void AddToFavorite()
            {
                await _assetFavoriteUseCase.ExecuteAsync(new AssetFavoriteUseCase.Parameter { Asset = VM.Asset, IsFavorite = true });
            }

            [MenuAction(DashboardMenuAction.RemoveFromFavorites)]
            public async void RemoveFromFavorite()
            {
                await _assetFavoriteUseCase.ExecuteAsync(new AssetFavoriteUseCase.Parameter { Asset = VM.Asset, IsFavorite = false });
            }

            [MenuAction(DashboardMenuAction.SparePartsInfo)]
            public async void ShowSpareParts()
            {
                if (Connectivity.IsNetworkAvailable())
                    await Navigation.GoPageAsync<ISparePartsInformationPage>(VM.Asset.SerialNumber);
                else
                    await Popup.ShowMessageAsync(Localization.GetString("Text_SparePartsInfo"), Localization.GetString("Error_NetworkNotAvailable"));
            }

            /// <summary>
            /// When the sensor type supports editing the nameplate, the nameplate picture is left
            /// out of the picture types requested.
            /// </summary>
            [MenuAction(DashboardMenuAction.AddEditPhoto)]
            public async void AddEditPhoto()
            {
                var editNameplateSupported = SetNameplateViewModel.IsSupported(VM.Asset.SensorTypeKey);
                var requestedPictureTypes = editNameplateSupported
                    ? RequestedPictureTypes.AllExceptNameplate
                    : RequestedPictureTypes.All;

                var parameter = new AssetPictureParameters()
                {
                    Asset = VM.Asset,
                    AssetTypeId = VM.Asset.AssetType,
                    AssetImageSet = VM.Asset,
                    RequestedPictureTypes = requestedPictureTypes,
                };

                await Navigation.GoPageAsync<IPictureListPage>(parameter);
            }

            [MenuAction(DashboardMenuAction.AddLabels)]
            public async void AddLabel()
            {
                await _addLabelUseCase.ExecuteAsync(VM.Asset);
            }

            /// <summary>
            /// Needs the network. After the user confirms with Ok, the sensor scan page opens in
            /// replace mode.
            /// </summary>
            [MenuAction(DashboardMenuAction.ReplaceSensor)]
            public async void ReplaceSensor()
            {
                if (!Connectivity.IsNetworkAvailable())
                {
                    await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), Localization.GetString("Error_NetworkNotAvailable"));
                    return;
                }

                await Popup.ShowMessageAsync(
                    Localization.GetString("Title_ReplaceSensor"),
                    string.Format(Localization.GetString("Text_ReplaceSensorDescription"), VM.Asset.AssetName),
                    Localization.GetString("Button_Cancel").ToUpper(),
                    Localization.GetString("Text_Proceed").ToUpper(),
                    result =>
                    {
                        if (result == DialogResult.Ok)
                            NavigateToReplaceSensorPage();
                    }, true, true);
            }

            /// <summary>
            /// Offers only replacement sensor types from the sensor utilities resolved for this
            /// asset's type key. When no utilities are found, or they give null, only the asset's
            /// own sensor type is offered.
            /// </summary>
            private async void NavigateToReplaceSensorPage()
            {
                var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(VM.Asset.SensorTypeKey);

                await Navigation.GoPageAsync<ISensorScanPage>(new ScanSensorParameters
                {
                    AssetCurrent = VM.Asset,
                    Title = Localization.GetString("Text_ReplaceSensor"),
                    FilterBySensorTypes = sensorUtils?.GetSupportedSensorTypesForReplacement() ?? (new[] { VM.Asset.SensorType }),
                    Scenario = ScanSensorScenario.ReplaceSensor
                }, OnReturnFromReplaceSensorPage);
            }

            /// <summary>
            /// The scan page returns its ScanSensorParameters. The sensor card and menu are
            /// refreshed only if that page reports changed sensor data.
            /// </summary>
            private void OnReturnFromReplaceSensorPage(object data)
            {
                ScanSensorParameters parameters = (ScanSensorParameters)data;
                if (parameters.IsSensorDataChanged)
                    VM.GetModule<SensorCardModule>().OnSensorDataUpdated();
            }

            [MenuAction(DashboardMenuAction.DeleteAsset)]
            public async void DeleteAsset()
            {
                await _deleteAssetUseCase.ExecuteAsync(new DeleteAssetUseCase.Parameter { Asset = VM.Asset });
            }

            [MenuAction(DashboardMenuAction.TransferAsset)]
            public async void TransferAsset()
            {
                var parameters = new TransferAssetParameters
                {
                    Asset = VM.Asset,
                };

                await Navigation.GoPageAsync<ITransferAssetPage>(parameters);
            }

            /// <summary>
            /// Shows an explanation first. The popup's callback then sets the regreasing scenario
            /// and opens the nameplate page.
            /// </summary>
            [MenuAction(DashboardMenuAction.Regreasing)]
            public async void ConfigureRegreasing()
            {
                await Popup.ShowMessageAsync(Localization.GetString("Title_Regreasing"), Localization.GetString("Regreasing_PopUp"), null, Localization.GetString("Button_Continue"), async result =>
                {
                    _commissioningScenario = CommissioningScenario.EditRegreasing;

                    var parameters = BuildCommissioningParams();
                    await Navigation.GoPageAsync<ISetNameplatePage>(parameters, OnReturnFromSetAssetOrNameplatePage);
                }, false, true);
            }

            [MenuAction(DashboardMenuAction.EditAssetInformation)]
            public async void EditAssetInformation()
            {
                _commissioningScenario = CommissioningScenario.EditAssetInfo;

                var parameters = BuildCommissioningParams();
                await Navigation.GoPageAsync<ISetAssetInfoPage>(parameters, OnReturnFromSetAssetOrNameplatePage);
            }

            [MenuAction(DashboardMenuAction.EditMountingInformation)]
            public async void EditMountingInformation()
            {
                _commissioningScenario = CommissioningScenario.EditMountingInfo;

                var parameters = BuildCommissioningParams();
                await Navigation.GoPageAsync<ISetAssetMountingPage>(parameters, OnReturnFromSetAssetOrNameplatePage);
            }

            /// <summary>
            /// This and EditNameplateInformation read the nameplate from the sensor first.
            /// Navigation happens in OnReadNameplateFinish, using the scenario set here.
            /// </summary>
            [MenuAction(DashboardMenuAction.ReplaceCartridge)]
            public void ReplaceCartridge()
            {
                _commissioningScenario = CommissioningScenario.ReplaceCartridge;
                ReadNamepleate();
            }

            [MenuAction(DashboardMenuAction.EditNameplateInformation)]
            public void EditNameplateInformation()
            {
                _commissioningScenario = CommissioningScenario.EditNameplateInfo;
                ReadNamepleate();
            }

            /// <summary>
            /// The read keeps the connection open (AutoConnectionClose false) and is given the
            /// asset's current nameplate from its properties. Disconnect stops it when the edit
            /// page returns.
            /// </summary>
            private async void ReadNamepleate()
            {
                await BluetoothUtils.InvokeBleOperationAsync(async () =>
                {
                    await _readNameplateUseCase.ExecuteAsync(new ReadNameplateUseCase.Parameter
                    {
                        Asset = VM.Asset,
                        AutoConnectionClose = false,
                        NameplateToBeRestored = new Common.DataModels.Models.NameplateData(VM.Asset?.AssetProperties)
                    }, this);
                }, sensorRange: VM.Asset.SensorRange);
            }

            /// <summary>
            /// Passes the nameplate read from the sensor to the nameplate page together with the
            /// current scenario.
            /// </summary>
            async void ReadNameplateUseCase.ICallback.OnReadNameplateFinish(Domain.Sensors.Contracts.Jobs.ReadNameplate.Result result)
            {
                var parameters = BuildCommissioningParams(result);
                await Navigation.GoPageAsync<ISetNameplatePage>(parameters, OnReturnFromSetAssetOrNameplatePage);
            }

            void ReadNameplateUseCase.ICallback.OnReadNameplateFail()
            {
            }

            void ReadNameplateUseCase.ICallback.OnCommandProgress(string newStatus)
            {
            }

            [MenuAction(DashboardMenuAction.EditAdditionalInformation)]
            public async void EditAdditionalInformation()
            {
                _commissioningScenario = CommissioningScenario.EditAdditionalInfo;

                var parameters = BuildCommissioningParams();
                await Navigation.GoPageAsync<ISetNameplatePage>(parameters, OnReturnFromSetAssetOrNameplatePage);
            }

            /// <summary>
            /// When a nameplate read result is given, its nameplate and firmware version are used;
            /// otherwise the nameplate is null and the firmware version comes from the asset. The
            /// plant is the one loaded in OnStart.
            /// </summary>
            private CommissioningParameters BuildCommissioningParams(Domain.Sensors.Contracts.Jobs.ReadNameplate.Result nameplateResult = null)
            {
                var parameters = new CommissioningParameters
                {
                    Scenario = _commissioningScenario,
                    Asset = VM.Asset,
                    Plant = VM._plant,
                    SensorTypeKey = VM.Asset.SensorTypeKey,
                    Nameplate = nameplateResult?.Nameplate,
                    FirmwareVersion = nameplateResult?.FirmwareVersion ?? VM.Asset.FirmwareVersion,
                    SensorIdentifier = VM.Asset.DeviceID,
                };

                return parameters;
            }

            /// <summary>
            /// Runs when any commissioning page returns. It always closes a pending nameplate
            /// connection first, then refreshes the asset and sensor cards only when the page
            /// reports that the asset was updated.
            /// </summary>
            private void OnReturnFromSetAssetOrNameplatePage(object data)
            {
                Disconnect();
                CommissioningParameters newData = (CommissioningParameters)data;
                if (newData.IsAssetUpdatedResult)
                {
                    VM.GetModule<AssetCardModule>().OnAssetDataUpdated();
                    VM.GetModule<SensorCardModule>().OnSensorDataUpdated();
                }
            }
        }

        /// <summary>
        /// Handles sensor-level menu actions and receives the callbacks of the use cases it starts,
        /// so it can refresh the matching cards.
        /// </summary>
        private class SensorMenuModule : MenuModuleBase,
            ShowFirmwareUpdateUseCase.ICallback,
            RetrieveRawDataUseCase.ICallback,
            SetPowerSavingUseCase.ICallback,
            SetMeasurementIntervalUseCase.ICallback,
            SetAccelerometerRangeUseCase.ICallback,
            WriteSensorCalibratedDataUseCase.ICallback,
            ActivateSubscriptionUseCase.ICallback,
            SetupWirelessHartUseCase.ICallback, SynchronizeMasterSlaveUseCase.ICallback, LoadMeasurementsUseCase.ICallback
        {
            private readonly LoadMeasurementsUseCase _loadMeasurementsUseCase;
            private readonly SetPowerSavingUseCase _setPowerSavingUseCase;
            private readonly ActivateSubscriptionUseCase _activateSubscriptionUseCase;
            private readonly SetMeasurementIntervalUseCase _setMeasurementIntervalUseCase;
            private readonly SetAccelerometerRangeUseCase _setAccelerometerRangeUseCase;
            private readonly WriteSensorCalibratedDataUseCase _writeSensorCalibratedDataUseCase;
            private readonly ChangePasswordUseCase _changePasswordUseCase;
            private readonly RetrieveRawDataUseCase _retrieveRawDataUseCase;
            private readonly CalibrateRotatingDirectionUseCase _calibrateRotationDirectionUseCase;
            private readonly ShowFirmwareUpdateUseCase _showFirmwareUpdateUseCase;
            private readonly CalibrateRunningStateUseCase _runningStateUseCase;
            private readonly SetOperatingModeUseCase _setOperatingModeUseCase;
            private readonly SetupWirelessHartUseCase _setupWirelessHartUseCase;
            private readonly SynchronizeMasterSlaveUseCase _synchronizeMasterSlaveUseCase;
            private readonly LaunchAdvancedMeasurementUseCase _launchAdvancedMeasurementUseCase;
            private readonly PurgeUseCase _purgeUseCase;

            public SensorMenuModule(
                LoadMeasurementsUseCase loadMeasurementsUseCase,
                SetPowerSavingUseCase setPowerSavingUseCase,
                ActivateSubscriptionUseCase activateSubscriptionUseCase,
                SetMeasurementIntervalUseCase setMeasurementIntervalUseCase,
                SetAccelerometerRangeUseCase setAccelerometerRangeUseCase,
                WriteSensorCalibratedDataUseCase writeSensorCalibratedDataUseCase,
                ChangePasswordUseCase changePasswordUseCase,
                RetrieveRawDataUseCase retrieveRawDataUseCase,
                CalibrateRotatingDirectionUseCase calibrateRotatingDirectionUseCase,
                ShowFirmwareUpdateUseCase showFirmwareUpdateUseCase,
                CalibrateRunningStateUseCase calibrateRunningStateUseCase,
                SetOperatingModeUseCase setOperatingModeUseCase,
                SetupWirelessHartUseCase setupWirelessHartUseCase,
                SynchronizeMasterSlaveUseCase synchronizeMasterSlaveUseCase,
                LaunchAdvancedMeasurementUseCase preAdvancedMeasurementUseCase,
                PurgeUseCase purgeUseCase
            )
            {
                _loadMeasurementsUseCase = loadMeasurementsUseCase;
                _setPowerSavingUseCase = setPowerSavingUseCase;
                _activateSubscriptionUseCase = activateSubscriptionUseCase;
                _setMeasurementIntervalUseCase = setMeasurementIntervalUseCase;
                _setAccelerometerRangeUseCase = setAccelerometerRangeUseCase;
                _writeSensorCalibratedDataUseCase = writeSensorCalibratedDataUseCase;
                _changePasswordUseCase = changePasswordUseCase;
                _retrieveRawDataUseCase = retrieveRawDataUseCase;
                _calibrateRotationDirectionUseCase = calibrateRotatingDirectionUseCase;
                _showFirmwareUpdateUseCase = showFirmwareUpdateUseCase;
                _runningStateUseCase = calibrateRunningStateUseCase;
                _setOperatingModeUseCase = setOperatingModeUseCase;
                _setupWirelessHartUseCase = setupWirelessHartUseCase;
                _synchronizeMasterSlaveUseCase = synchronizeMasterSlaveUseCase;
                _launchAdvancedMeasurementUseCase = preAdvancedMeasurementUseCase;
                _purgeUseCase = purgeUseCase;
            }

            /// <summary>
            /// Skips the request when a measurement load is already running. On-demand collection
            /// is requested only when the firmware supports "OnDemandDataCollectionRequest", and
            /// the asset's current nameplate is passed so it can be restored.
            /// </summary>
            [MenuAction(DashboardMenuAction.LoadMeasurement)]
            public async void LoadMeasurements()
            {
                if (!LoadMeasurementsUseCase.IsExecuting(null))
                {
                    await _loadMeasurementsUseCase.ExecuteAsync(new LoadMeasurementsUseCase.Parameter
                    {
                        Asset = VM.Asset,
                        SelfTestRequest = true,
                        AutoConnectionClose = true,
                        MeasurementOnDemand = await SensorFeatureUtils.HasFeatureAsync(VM.Asset.SensorType, VM.Asset.FirmwareVersion, "OnDemandDataCollectionRequest"),
                        NameplateToBeRestored = new Common.DataModels.Models.NameplateData(VM.Asset?.AssetProperties),
                        ApplyConnectionImprovementConfig = true
                    }, this);
                }
            }

            void LoadMeasurementsUseCase.ICallback.OnCommandProgress(string newStatus)
            {
            }

            /// <summary>
            /// After new measurements arrive, the operational and health cards are rebuilt; the
            /// other cards are left as they are.
            /// </summary>
            void LoadMeasurementsUseCase.ICallback.OnMeasurementsSuccess(Domain.Sensors.Contracts.Jobs.LoadMeasurements.Result result)
            {
                var operationalModule = VM.GetModule<OperationalParamsCardModule>();
                var healthModule = VM.GetModule<HealthParamsCardModule>();
                operationalModule.InitCardContent();
                healthModule.InitCardContent();
            }

            void LoadMeasurementsUseCase.ICallback.OnMeasurementsFail(string message)
            {
            }

            [MenuAction(DashboardMenuAction.UpdateFirmware)]
            public void UpdateFirmware()
            {
                ShowFirmwareUpdate();
            }

            /// <summary>
            /// isUserDemanded is true for the menu action and the sensor card command, and false
            /// for the automatic check when the page opens.
            /// </summary>
            public async void ShowFirmwareUpdate(bool isUserDemanded = true)
            {
                await _showFirmwareUpdateUseCase.ExecuteAsync(new ShowFirmwareUpdateUseCase.Parameter { Asset = VM.Asset, IsUserDemanded = isUserDemanded }, this);
            }

            /// <summary>
            /// Removes the update action once no update is available, then refills every card.
            /// </summary>
            void ShowFirmwareUpdateUseCase.ICallback.OnFirmwareUpdateDone()
            {
                if (!VM.Asset.FirmwareUpdate.UpdateAvailable)
                    VM._dashboardMenu.RemoveMenuItem(DashboardMenuAction.UpdateFirmware);

                VM.Asset.FirmwareUpdate = VM.Asset.FirmwareUpdate;
                VM.InitCardsContent();
            }

            /// <summary>
            /// The collection parameters come from the asset's "RawDataCollectionParameters"
            /// feature. They are null when that feature is missing or its value is of another type.
            /// </summary>
            [MenuAction(DashboardMenuAction.RetrieveRawData)]
            public async void RetrieveRawData()
            {
                await _retrieveRawDataUseCase.ExecuteAsync(new RetrieveRawDataUseCase.Parameter
                {
                    Asset = VM.Asset,
                    RequestParameters = VM.Asset.GetFeature("RawDataCollectionParameters")?.FeatureValue as RawDataCollectionRequestsModel
                }, this);
            }

            /// <summary>
            /// After a successful retrieval the action disappears from the menu for anyone who is
            /// not an admin, including when there is no session.
            /// </summary>
            void RetrieveRawDataUseCase.ICallback.OnRetrieveRawDataEnd(RetrieveRawDataUseCase.Result result)
            {
                bool hideRetrieveRawData = SessionStore.AuthSession?.IsAdmin != true;
                if (result == RetrieveRawDataUseCase.Result.Success && hideRetrieveRawData)
                    VM._dashboardMenu.RemoveMenuItem(DashboardMenuAction.RetrieveRawData);
            }

            [MenuAction(DashboardMenuAction.AdvancedMeasurement)]
            public async void LoadAdvancedMeasurements()
            {
                await _launchAdvancedMeasurementUseCase.ExecuteAsync(new LaunchAdvancedMeasurementUseCase.Parameters { Asset = VM.Asset });
            }

            [MenuAction(DashboardMenuAction.SaveBatteryPower)]
            public async void SaveBatteryPower()
            {
                await _setPowerSavingUseCase.ExecuteAsync(new SetPowerSavingUseCase.Parameter { Asset = VM.Asset }, this);
            }

            void SetPowerSavingUseCase.ICallback.OnPowerSavingSuccess(SensorFeatureRequest powerSavingFeature)
            {
                VM.GetModule<SensorCardModule>().InitCardContent();
            }

            void SetPowerSavingUseCase.ICallback.OnPowerSavingFail()
            {
                // no need to do anything here
            }

            [MenuAction(DashboardMenuAction.SetMeasurementInterval)]
            public async void SetMeasurementInterval()
            {
                await _setMeasurementIntervalUseCase.ExecuteAsync(new SetMeasurementIntervalUseCase.Parameter { Asset = VM.Asset }, this);
            }

            /// <summary>
            /// Refills the sensor card, then starts a measurement load when the use case says one
            /// is needed. LoadMeasurements still skips it if a load is already running.
            /// </summary>
            void SetMeasurementIntervalUseCase.ICallback.OnSetMeasurementIntervalSuccess(bool isLoadMeasurementsRequired)
            {
                VM.GetModule<SensorCardModule>().InitCardContent();
                if (isLoadMeasurementsRequired)
                    LoadMeasurements();
            }

            [MenuAction(DashboardMenuAction.SetAccelerometerRange)]
            public async void SetAccelerometerRange()
            {
                await _setAccelerometerRangeUseCase.ExecuteAsync(new SetAccelerometerRangeUseCase.Parameter { Asset = VM.Asset }, this);
            }

            void SetAccelerometerRangeUseCase.ICallback.OnSetAccelerometerRangeSuccess()
            {
                VM.GetModule<SensorCardModule>().InitCardContent();
            }

            [MenuAction(DashboardMenuAction.SetMeasuredCurrent)]
            public async void SetMeasuredCurrent()
            {
                await _writeSensorCalibratedDataUseCase.ExecuteAsync(new WriteSensorCalibratedDataUseCase.Parameter { Asset = VM.Asset }, this);
            }

            /// <summary>
            /// Refreshes the asset card after calibrated data is written to the sensor.
            /// </summary>
            void WriteSensorCalibratedDataUseCase.ICallback.OnWriteCalibratedDataSuccess()
            {
                VM.GetModule<AssetCardModule>().InitCardContent();
            }

            void WriteSensorCalibratedDataUseCase.ICallback.OnWriteCalibratedDataFail()
            {
            }

            void WriteSensorCalibratedDataUseCase.ICallback.OnCommandProgress(string newStatus)
            {
            }

            [MenuAction(DashboardMenuAction.ActivateSubscription)]
            public async void ActivateSubscription()
            {
                await _activateSubscriptionUseCase.ExecuteAsync(new ActivateSubscriptionUseCase.Parameters { SensorDetail = VM.Asset.Sensor }, this);
            }

            /// <summary>
            /// A sensor's subscription is activated once, so the action is removed from the menu
            /// after success.
            /// </summary>
            void ActivateSubscriptionUseCase.ICallback.OnActivationSuccess(SensorSubscriptionDetailsResponse subscription)
            {
                VM._dashboardMenu.RemoveMenuItem(DashboardMenuAction.ActivateSubscription);
                VM.GetModule<SensorCardModule>().InitCardContent();
            }

            /// <summary>
            /// Runs only when the sensor utilities for the asset's type key report the sensor as
            /// active. Otherwise the user is offered activation.
            /// </summary>
            [MenuAction(DashboardMenuAction.ChangePassword)]
            public async void ChangePassword()
            {
                var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(VM.Asset.SensorTypeKey);
                var isActive = sensorUtils.IsSensorActive(VM.Asset);

                if (isActive)
                {
                    await _changePasswordUseCase.ExecuteAsync(new ChangePasswordUseCase.Parameter { Asset = VM.Asset });
                }
                else
                {
                    ShowSensorOutOfRangeOrDeactivatedPopup();
                }
            }

            [MenuAction(DashboardMenuAction.CalibrateDirection)]
            public async void SetRotationDirection()
            {
                await _calibrateRotationDirectionUseCase.ExecuteAsync(new CalibrateRotatingDirectionUseCase.Parameter { Asset = VM.Asset });
            }

            /// <summary>
            /// Opens the scan page, filtered to SmartSensor types, for choosing the sensor to sync
            /// with. The result is handled in OnReturnFromSensorScanPage.
            /// </summary>
            [MenuAction(DashboardMenuAction.SetMasterSlaveSync)]
            public async void EnableMasterSlaveSynchronization()
            {
                await BluetoothUtils.InvokeBleOperationAsync(async () =>
                {
                    await Navigation.GoPageAsync<ISensorScanPage>(new ScanSensorParameters
                    {
                        AssetCurrent = VM.Asset,
                        Title = Localization.GetString("Text_SyncSpeed"),
                        FilterBySensorTypes = new SensorType[] { SensorType.SmartSensor },
                        Scenario = ScanSensorScenario.SyncMasterSlave
                    }, OnReturnFromSensorScanPage);
                }, sensorRange: VM.Asset.SensorRange);
            }

            private void OnReturnFromSensorScanPage(object data)
            {
                ScanSensorParameters parameters = (ScanSensorParameters)data;
                if (parameters.IsSensorDataChanged)
                    VM.GetModule<SensorCardModule>().OnSensorDataUpdated();
            }

            /// <summary>
            /// Turns synchronization off with Enable false, with this asset as the slave. The
            /// success callback refreshes the sensor card and menu.
            /// </summary>
            [MenuAction(DashboardMenuAction.RemoveMasterSlaveSync)]
            public async void DisableMasterSlaveSynchronization()
            {
                await BluetoothUtils.InvokeBleOperationAsync(async () =>
                {
                    await _synchronizeMasterSlaveUseCase.ExecuteAsync(new SynchronizeMasterSlaveUseCase.Parameter
                    {
                        Enable = false,
                        SlaveAsset = VM.Asset
                    }, this);
                }, sensorRange: VM.Asset.SensorRange);
            }

            void SynchronizeMasterSlaveUseCase.ICallback.OnSyncMasterSlaveSuccess()
            {
                VM.GetModule<SensorCardModule>().OnSensorDataUpdated();
            }

            void SynchronizeMasterSlaveUseCase.ICallback.OnSyncMasterSlaveFail(string message)
            {
            }

            [MenuAction(DashboardMenuAction.CalibrateRunningState)]
            public async void OpenCalibrateRunningStateWizard()
            {
                await _runningStateUseCase.ExecuteAsync(new CalibrateRunningStateUseCase.Parameters { Asset = VM.Asset });
            }

            [MenuAction(DashboardMenuAction.ChangeOperatingMode)]
            public async void ChangeOperatingMode()
            {
                await _setOperatingModeUseCase.ExecuteAsync(new SetOperatingModeUseCase.Parameter { Asset = VM.Asset });
            }

            /// <summary>
            /// Same active-sensor check as ChangePassword before the WirelessHART setup.
            /// </summary>
            [MenuAction(DashboardMenuAction.SetupWirelessHart)]
            public async void SetupWirelessHart()
            {
                var sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(VM.Asset.SensorTypeKey);
                var isActive = sensorUtils.IsSensorActive(VM.Asset);

                if (isActive)
                {
                    await _setupWirelessHartUseCase.ExecuteAsync(new SetupWirelessHartUseCase.Parameter { Asset = VM.Asset }, this);
                }
                else
                {
                    ShowSensorOutOfRangeOrDeactivatedPopup();
                }
            }

            void SetupWirelessHartUseCase.ICallback.OnSetupWirelessHartSuccess()
            {
                VM.GetModule<SensorCardModule>().InitCardContent();
            }

            [MenuAction(DashboardMenuAction.Purge)]
            public async void Purge()
            {
                await _purgeUseCase.ExecuteAsync(new PurgeUseCase.Parameter { Asset = VM.Asset });
            }

            /// <summary>
            /// Stops the sensor use cases that can keep work running. It runs from OnDestroy and
            /// from the Disconnect menu action.
            /// </summary>
            [MenuAction(DashboardMenuAction.Disconnect)]
            public void Disconnect()
            {
                _loadMeasurementsUseCase.Stop();
                _setMeasurementIntervalUseCase.Stop();
                _writeSensorCalibratedDataUseCase.Stop();
                _calibrateRotationDirectionUseCase.Stop();
                _launchAdvancedMeasurementUseCase.Stop();
            }

            /// <summary>
            /// When the user chooses Ok, the sensor activation page opens. Its end action returns
            /// to the asset dashboard page.
            /// </summary>
            private async void ShowSensorOutOfRangeOrDeactivatedPopup()
            {
                await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), Localization.GetString("Error_SensorRangeOrNfc"), Localization.GetString("Text_Cancel"), Localization.GetString("Text_Activate"),
                    async response =>
                {
                    if (response == DialogResult.Ok)
                    {
                        await Navigation.GoPageAsync<ISensorActivationSelectionPage>(new ActivationParameters { SensorTypeKey = VM.Asset.SensorTypeKey, SensorId = VM.Asset.DeviceID, EndAction = () => Navigation.ReturnPageAsync<IAssetDashboardPage>(true) });
                    }
                }, false, true);
            }
        }
    }
}
