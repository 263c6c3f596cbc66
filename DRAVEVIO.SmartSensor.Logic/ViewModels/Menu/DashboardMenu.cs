/*
 * Builds and maintains the action menu shown on an asset dashboard, filtered to what the current
 * asset, its sensor firmware, its subscription and the user session allow. The constructor creates
 * a fixed template of items and groups. BuildMenuAsync binds an asset and fills an observable
 * collection that the view keeps. UpdateMenuAsync later rebuilds that same collection in place
 * whenever asset properties change. Each item's CanExecute delegate reads the bound asset and
 * cached flags when it is called, so the menu always reflects current state. Dispose detaches the
 * asset listener that BuildMenuAsync attaches.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Common.DataModels;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using DRAVEVIO.SmartSensor.Common.Network.Contracts;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Menu
{
   public partial class DashboardMenu : ViewModelModuleBase<AssetDashboardViewModel>, IDisposable
   {
      #region Constructors & Destructors

      public DashboardMenu(ISessionStore sessionStore, PackageDropRepository packageDropRepository)
      {
         _packageDropRepo = packageDropRepository;
         _sessionStore = sessionStore;

         // The template is built once and never changes; each update derives new visible items
         // from it rather than editing it.
         _allMenuItems = BuildMenuItems();
      }

      #endregion

      #region Public methods

      public async Task<ObservableCollection<DashboardMenuItem>> BuildMenuAsync(AssetExtendedResponse asset)
      {
         _asset = asset;
         // Must be assigned before UpdateMenuAsync, which returns early while this collection is
         // null.
         _menuItemsSource = new ObservableCollection<DashboardMenuItem>();

         await UpdateMenuAsync();

         // Subscribed only after the first fill, so property changes raised during the initial
         // build do not trigger a second rebuild.
         _asset.PropertyChanged += OnAssetPropertyChanged;

         // The same instance is reused by every later update, so a view bound to it sees changes
         // without rebinding.
         return _menuItemsSource;
      }

      /// <summary>
      /// Updates the menu, adding, removing, enabling or disabling items if necessary.
      /// </summary>
      /// <param name="initValuesFromDb">
      /// If true, the method reloads data from the database. Use false only when items are added/removed,
      /// but the asset has not been reloaded from db, and therefore database data doesn't need to be reloaded.
      /// </param>
      public async Task UpdateMenuAsync(bool initValuesFromDb = true)
      {
         // Before BuildMenuAsync there is no asset or collection to work with, so updates are
         // ignored.
         if (_menuItemsSource == null)
            return;

         // Firmware details must be loaded before any feature check runs, because HasFeature reads
         // them.
         if (initValuesFromDb)
            await InitValuesFromDbAsync();
         
         // An item is kept only if its own rule and the Msr whitelist both pass, and sub-items are
         // filtered by the same two tests.
         List<DashboardMenuItem> visibleItems = _allMenuItems.Where(p => p.CanExecute() && CanMsrExecute(p.Action)).Select(p =>
         {
            DashboardMenuAction gAction = p.Action;
            Func<bool> gCanExecute = p.CanExecute;
            // Carries over the IsSelected state the item has in the currently shown list and falls
            // back to the template value for items not shown yet. Only top-level items are
            // searched.
            bool gIsSelected = GetCurrentIsSelectedValue(p.Action) ?? p.IsSelected;
            bool gIsEnabled = GetIsEnabledValue(p.Action);
            IEnumerable<DashboardMenuItem> gSubItems = p.SubItems?.Where(s => s.CanExecute() && CanMsrExecute(s.Action));

            return new DashboardMenuItem(gAction, gCanExecute, gIsSelected, gIsEnabled, gSubItems);
         }
         ).ToList();

         //Remove groups that don't have items.
         visibleItems.Remove(p => p.IsGroup && !p.SubItems.Any());

         // Clearing and refilling the existing collection, instead of replacing it, keeps the
         // view's binding intact.
         _menuItemsSource.Clear();
         _menuItemsSource.AddAll(visibleItems);
      }

      /// <summary>
      /// Removes a menu item.
      /// </summary>
      /// <param name="menuAction"></param>
      public void RemoveMenuItem(DashboardMenuAction menuAction)
      {
         // Iterates over a copy so the displayed collection can be modified inside the loop.
         var listItems = _menuItemsSource.ToList();

         foreach (DashboardMenuItem item in listItems)
         {
            if (item.Action == menuAction)
            {
               _menuItemsSource.Remove(item);
               // A top-level match ends the whole search.
               break;
            }

            var subItems = item.SubItems != null ? item.SubItems.ToList() : new List<DashboardMenuItem>();
            foreach (DashboardMenuItem subItem in subItems)
            {
               if (subItem.Action == menuAction)
               {
                  item.SubItems.Remove(subItem);
                  // This only stops scanning the current group; the outer loop goes on to check
                  // the remaining groups.
                  break;
               }
            }
         }
      }

      public bool HasMenuItem(DashboardMenuAction menuAction)
      {
         // Searches top-level actions and one level of sub-items.
         return _menuItemsSource.Any(p => p.Action == menuAction || (p.SubItems?.Any(q => q.Action == menuAction) ?? false));
      }

      public void Dispose()
      {
         _asset.PropertyChanged -= OnAssetPropertyChanged;
      }

      #endregion

      #region Private methods

      private List<DashboardMenuItem> BuildMenuItems()
      {
         return new List<DashboardMenuItem>
         {
            new DashboardMenuItem(DashboardMenuAction.Disconnect, CanDisconnectExecute, isEnabled: true),
            new DashboardMenuItem(DashboardMenuAction.LoadMeasurement, CanLoadMeasurementsExecute, isEnabled: true),
            new DashboardMenuItem(DashboardMenuAction.RetrieveRawData, CanRetrieveRawDataExecute, isEnabled: true),
            new DashboardMenuItem(DashboardMenuAction.UpdateFirmware, CanUpdateFirmwareExecute, isEnabled: true),
            new DashboardMenuItem(DashboardMenuAction.AdvancedMeasurement, CanLoadAdvancedMeasurements, isEnabled: true),

            //Asset information group
            new DashboardMenuItem(DashboardMenuAction.GroupAssetInformation, null, true, isEnabled: true, subItems: new List<DashboardMenuItem>
            {
               new DashboardMenuItem(DashboardMenuAction.AddEditPhoto, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.EditAssetInformation, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.EditNameplateInformation, CanEditNameplateInformationExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.EditAdditionalInformation, CanEditAdditionalInformationExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.EditMountingInformation, CanEditMountingInformationExecute, isEnabled: true)
            }), //End of asset information group

            //Sensor management group
            new DashboardMenuItem(DashboardMenuAction.GroupSensorManagement, isEnabled: true, subItems: new List<DashboardMenuItem>
            {
               new DashboardMenuItem(DashboardMenuAction.ActivateSubscription, CanActivateSubscriptionExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.SaveBatteryPower, CanSetPowerSavingExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.SetMeasurementInterval, CanSetMeasurementIntervalExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.ChangePassword, CanChangePasswordExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.ChangeOperatingMode, CanChangeOperatingModeExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.SetupWirelessHart, CanSetupWirelessHartExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.Purge, CanPurgeExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.ReplaceCartridge, CanReplaceCartridgeExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.ReplaceSensor, isEnabled: true)
            }), //End of sensor management group

            //Calibration group
            new DashboardMenuItem(DashboardMenuAction.GroupCalibration, isEnabled: true, subItems: new List<DashboardMenuItem>
            {
               new DashboardMenuItem(DashboardMenuAction.SetMasterSlaveSync, CanSetMasterSlaveSyncExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.RemoveMasterSlaveSync, CanRemoveMasterSlaveSyncExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.SetMeasuredCurrent, CanSetMeasuredCurrentExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.CalibrateDirection, CanCalibrateSpeedDirectionExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.SetAccelerometerRange, CanSetAccelerometerRangeExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.CalibrateRunningState, CanCalibrateRunningStateExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.Regreasing, CanRegreasingAdviceExecute, isEnabled: true)
            }), //End of calibration group

            //Asset management group
            new DashboardMenuItem(DashboardMenuAction.GroupAssetManagement, isEnabled: true, subItems: new List<DashboardMenuItem>
            {
               new DashboardMenuItem(DashboardMenuAction.AddLabels, CanAddLabelExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.AddToFavorites, CanAddFavoriteExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.RemoveFromFavorites, CanRemoveFavoriteExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.SparePartsInfo, CanSparePartsExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.TakeResponsibility, CanTakeResponsibilityExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.TransferAsset, CanTransferExecute, isEnabled: true),
               new DashboardMenuItem(DashboardMenuAction.DeleteAsset, isEnabled: true)
            }), //End of asset management group
         };
      }

      #region CanExecute methods

      /// <summary>
      /// This rule and CanRemoveFavoriteExecute are exact opposites, so exactly one favorites
      /// action passes this check.
      /// </summary>
      private bool CanAddFavoriteExecute() => !_asset.IsFavorite;

      private bool CanAddLabelExecute() => false;

      private bool CanCalibrateRunningStateExecute() => HasFeature("RunningStateCalibration");

      private bool CanCalibrateSpeedDirectionExecute() => HasFeature("SpeedDirectionCalibration");

      private bool CanChangeOperatingModeExecute() => HasFeature("OperatingMode");

      /// <summary>
      /// Disconnect passes only while a background process is running, which is the opposite of
      /// every other item's enabled state.
      /// </summary>
      private bool CanDisconnectExecute() => _processInProgress;

      private bool CanEditMountingInformationExecute() => IsAssetType(AssetTypeId.Machine);

      private bool CanEditAdditionalInformationExecute() => IsAssetType(AssetTypeId.Machine, AssetTypeId.Component);

      private bool CanRegreasingAdviceExecute() => IsAssetType(AssetTypeId.Machine);

      private bool CanRemoveFavoriteExecute() => _asset.IsFavorite;

      private bool CanRetrieveRawDataExecute()
      {
         // With no session the user counts as a non-admin.
         var isAdmin = SessionStore.AuthSession?.IsAdmin ?? false;
         // The firmware feature is always required; beyond that, admins see the item at all times
         // and other users only when raw data collection has been requested for the asset.
         return HasFeature("RawDataCollectionRequest") && (isAdmin || _asset.IsRawDataCollectionRequested());
      }

      private bool CanSetAccelerometerRangeExecute() => HasFeature("AccelerometerRangeConfiguration");

      /// <summary>
      /// Excluded while a master sensor is already set, so Set and Remove master/slave sync never
      /// appear together.
      /// </summary>
      private bool CanSetMasterSlaveSyncExecute() => HasFeature("MasterMotorMAC") && HasFeature("MasterMotorSensorIdentifier") && !CanRemoveMasterSlaveSyncExecute();

      private bool CanSetMeasuredCurrentExecute() => HasFeature("MeasuredCurrent");

      private bool CanSetMeasurementIntervalExecute() => HasFeature("SensorMeasurementInterval");

      private bool CanSetPowerSavingExecute() => HasFeature("PowerSavingConfiguration");

      /// <summary>
      /// With no session the asset's responsible ID is compared with null, so the item shows
      /// whenever the asset has a responsible user.
      /// </summary>
      private bool CanTakeResponsibilityExecute() => _asset.AssetResponsibleID != _sessionStore.AuthSession?.UserId;

      /// <summary>
      /// Comparing with false makes a missing session hide the item, since null is not equal to
      /// false.
      /// </summary>
      private bool CanTransferExecute() => _sessionStore.AuthSession?.IsPrivateOrganization == false;

      private bool CanUpdateFirmwareExecute() => _asset.FirmwareUpdate?.UpdateAvailable ?? false;

      private bool CanSetupWirelessHartExecute() => HasFeature("WirelessHART");

      private bool CanPurgeExecute() => HasFeature("EnablePurge");

      private bool CanReplaceCartridgeExecute() => HasFeature("EnableReplaceCartridge");

      private bool CanLoadMeasurementsExecute() => _asset.SensorType != SensorType.ToolLeak;

      private bool CanLoadAdvancedMeasurements() => _isAdvancedMeasurementEnabled;

      /// <summary>
      /// Needs the app-level configuration flag, a managed user and a machine asset all at once.
      /// </summary>
      private bool CanSparePartsExecute() => _isSparePartEnabled && (_sessionStore.AuthSession?.IsManagedUser ?? false) && _asset.AssetType == AssetTypeId.Machine;

      private bool CanActivateSubscriptionExecute()
      {
         var subscription = _asset.Sensor?.Subscription;
         // Since && binds tighter than ||, the item shows either when subscriptions are available
         // and the current level is missing, basic or trial, or when the current subscription is
         // expiring, whether or not others are available.
         return subscription?.HasAvailableSubscriptions == true && (subscription == null || subscription.SubscriptionLevel?.Id == null || subscription.IsBasicSubscription || subscription.IsTrialSubscription) ||
                subscription?.IsExpiring == true;
      }

      private bool CanChangePasswordExecute() => HasFeature("EnableAuthentication");

      /// <summary>
      /// Requires both a nameplate model builder and a validator to be registered for this sensor
      /// type key.
      /// </summary>
      private bool CanEditNameplateInformationExecute() => DependencyManager.IsSupported<INameplateModelBuilder>(_asset.SensorTypeKey) && DependencyManager.IsSupported<INameplateValidator>(_asset.SensorTypeKey);

      // Toggle order - Set sensor master slave -> Remove sensor master slave
      private bool CanRemoveMasterSlaveSyncExecute() => !string.IsNullOrEmpty(_asset.GetFeature("MasterMotorSensorIdentifier")?.FeatureValue?.ToString());

      private bool CanMsrExecute(DashboardMenuAction menuItem)
      {
         // Msr sensors get only the whitelisted actions below; every other sensor type has no
         // restriction from this check.
         if (_asset.SensorType == SensorType.Msr)
         {
            var allowedMenuItem = new List<DashboardMenuAction>
            {
               DashboardMenuAction.AddEditPhoto,
               DashboardMenuAction.AddToFavorites,
               DashboardMenuAction.EditAssetInformation,
               DashboardMenuAction.ActivateSubscription,
               DashboardMenuAction.RemoveFromFavorites,
               DashboardMenuAction.SparePartsInfo,
               DashboardMenuAction.TakeResponsibility,
               DashboardMenuAction.TransferAsset,
               DashboardMenuAction.GroupAssetInformation,
               DashboardMenuAction.GroupAssetManagement,
               DashboardMenuAction.GroupCalibration,
               DashboardMenuAction.GroupSensorManagement
            };

            return allowedMenuItem.Contains(menuItem);
         }

         return true;
      }
      #endregion

      /// <summary>
      /// Runs on each asset property change and rebuilds the menu only for the properties that
      /// affect its rules.
      /// </summary>
      private async void OnAssetPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         switch (e.PropertyName)
         {
            case nameof(AssetExtendedResponse.IsCommunicating):
               //When the asset is communicating, a background process is executing, and it 
               //cannot execute more background processes at the same time.
               _processInProgress = _asset.IsCommunicating;

               // The flag lives in memory and the database values have not changed, so the reload
               // is skipped.
               await UpdateMenuAsync(initValuesFromDb: false);
               break;

            case nameof(AssetExtendedResponse.IsFavorite):
            case nameof(AssetExtendedResponse.AssetResponsibleID):
            case nameof(AssetExtendedResponse.Sensor):
               await UpdateMenuAsync(initValuesFromDb: false);
               break;

            case nameof(AssetExtendedResponse.FirmwareVersion):
            case nameof(AssetExtendedResponse.FirmwareUpdate):
               // Firmware details are looked up by firmware version, so a version or update change
               // has to reload them from the database before features are checked again.
               await UpdateMenuAsync();
               break;
         };
      }

      private async Task InitValuesFromDbAsync()
      {
         // Cached for HasFeature, which every feature-gated rule calls.
         _firmwareDetails = await FirmwareRepositoryUtils.GetFirmwareDetailsAsync(_asset.SensorType, _asset.FirmwareVersion);
         
         _isSparePartEnabled = await _packageDropRepo.IsAppConfigurationEnabledAsync(AppConfigKey.EnableSpareParts);
         _isAdvancedMeasurementEnabled = await _packageDropRepo.IsAppConfigurationEnabledAsync(AppConfigKey.EnableAdvancedMeasurements);
      }

      private bool HasFeature(string featureKey)
      {
         // A missing subscription map yields null and a missing key falls back to true, so only an
         // explicit false entry blocks a feature. For example, a map entry of EnablePurge set to
         // false hides Purge even when the firmware supports it.
         bool? isFeatureEditAllowedBySubscription = _asset.Sensor.FeatureEditAllowedBySubscription?.GetValueOrDefault(featureKey, defaultValue: true);
         // Firmware support and subscription permission must both hold.
         return _firmwareDetails.IsFeatureSupported(featureKey) && isFeatureEditAllowedBySubscription != false;
      }

      private bool IsAssetType(params AssetTypeId[] assetTypes)
      {
         return assetTypes.Contains(_asset.AssetType);
      }

      private bool IsSensorType(params SensorType[] sensorTypes)
      {
         return sensorTypes.Contains(_asset.SensorType);
      }

      private bool? GetCurrentIsSelectedValue(DashboardMenuAction action)
      {
         // Returns null when the action is not currently displayed, which lets the caller fall
         // back to the template value.
         return _menuItemsSource.FirstOrDefault(p => p.Action == action)?.IsSelected;
      }

      private bool GetIsEnabledValue(DashboardMenuAction action)
      {
         // While a process is in progress, every item except Disconnect is shown disabled rather
         // than hidden.
         return !_processInProgress || action == DashboardMenuAction.Disconnect;
      }
      #endregion

      #region Private members

      private readonly PackageDropRepository _packageDropRepo;
      private readonly ISessionStore _sessionStore;
      /// <summary>
      /// Template items and groups whose CanExecute delegates are evaluated against the current
      /// asset on each update.
      /// </summary>
      private readonly IReadOnlyCollection<DashboardMenuItem> _allMenuItems;
      private AssetExtendedResponse _asset;
      /// <summary>
      /// The collection handed to the view; null until BuildMenuAsync runs.
      /// </summary>
      private ObservableCollection<DashboardMenuItem> _menuItemsSource;

      /// <summary>
      /// Loaded in InitValuesFromDbAsync; feature checks depend on it being loaded first.
      /// </summary>
      private FirmwareDetailsResponse _firmwareDetails;
      private bool _isSparePartEnabled;
      private bool _isAdvancedMeasurementEnabled;
      /// <summary>
      /// Mirrors the asset's IsCommunicating value and is updated only by OnAssetPropertyChanged.
      /// </summary>
      private bool _processInProgress;

      #endregion
   }
}
