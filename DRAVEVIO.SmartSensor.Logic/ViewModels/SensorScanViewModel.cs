/*
 * Runs a page that scans for nearby sensors, lists them and hands the picked one to a scenario
 * object that does the follow-up work. The follow-up is one of commissioning to an asset, writing
 * a nameplate, firmware update setup, sensor replacement or master/slave sync. The scenario key in
 * the navigation parameters picks the scenario. Scenarios read the shared parameters and the
 * cached commissioned-ID list, and report back through use-case callbacks: on failure they restart
 * scanning, and on success they clear the pairing device. A device picked from the list or built
 * from a QR code is held in _pairingDevice, and while its IsPairing flag is set, page start and
 * stop leave scanning alone.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Common.Logging;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.Utils.Data;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.RestClients.Requests;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Firmware;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
using System.Collections.Generic;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.SDKUtils.Utils;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Also serves as the scan use case's callback, so found, changed and exited sensors and scan
    /// errors arrive through OnScanSensorStatusChanged and OnScanError.
    /// </summary>
    public class SensorScanViewModel : CompositePageBaseViewModel<ScanSensorScenario, ISensorScanScenario>, ScanSensorsUseCase.ICallback
    {
        /// <summary>
        /// Scan window; when it ends with an empty list and no device being paired, scanning stops
        /// and the not-found state is shown.
        /// </summary>
        private static readonly TimeSpan _sensorScanningTime = TimeSpan.FromSeconds(30);

        private readonly AssetRepository _assetRepository;
        /// <summary>
        /// Tried in order by OnQrScanEnd to turn a scanned code into a sensor ID; the first rule
        /// returning a non-null ID is used.
        /// </summary>
        private readonly IEnumerable<ISensorCommissioning> _sensorCommissionings;
        private readonly ScanSensorsUseCase _scanSensorUseCase;

        /// <summary>
        /// The device chosen for pairing, or null when none; its IsPairing flag decides whether
        /// OnStart and OnStop touch the scan.
        /// </summary>
        private DeviceModel _pairingDevice;
        private Timer _scanTimer;
        private ScanSensorParameters _scanSensorParameters;
        /// <summary>
        /// Null until the first OnStart loads it and cached afterwards; scenarios put it into their
        /// scan rules either as IDs to exclude or as the only IDs to accept.
        /// </summary>
        private IEnumerable<string> _commissionedSensorIds = null;

        public SensorScanViewModel(ScanSensorsUseCase scanSensorsUseCase, AssetRepository assetRepository, IEnumerable<ISensorScanScenario> scenarios, IEnumerable<ISensorCommissioning> sensorCommissionings)
            : base(scenarios)
        {
            _scanSensorUseCase = scanSensorsUseCase;
            _assetRepository = assetRepository;
            _sensorCommissionings = sensorCommissionings;

            //Commands
            NearbyDevices = new ObservableCollection<DeviceModel>();
            CreateCommand(CmdRescan);
            CreateCommand<DeviceModel>(CmdPair);
            CreateCommand(CmdPairByQRCodeAsync);
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            // The same parameters object is kept for the page's lifetime; scenarios read
            // AssetCurrent from it and write IsSensorDataChanged and SelectedDeviceResult back
            // into it.
            _scanSensorParameters = navigationData as ScanSensorParameters;
            SetCurrentScenario(_scanSensorParameters.Scenario);

            ScenarioType = _scanSensorParameters.Scenario;

            // Falls back to the localized default title when the parameters carry no title.
            Title = (_scanSensorParameters?.Title) ?? Localization.GetString("Title_SelectSensor");
            // Among the scenarios in this class, only AddAssetScenario returns true here.
            ShowPairByQr = GetScenario().ShowPairByQr;
        }

        public override async void OnStart()
        {
            base.OnStart();

            // Loaded only once; later OnStart calls, such as on returning from another page, reuse
            // the cached list without reloading it.
            if (_commissionedSensorIds == null)
            {
                _commissionedSensorIds = await _assetRepository.GetSensorIdentifiersAsync(SessionStore?.AuthSession?.OrganizationID);
            }

            // Lets the scenario reset its own state on each start; AddAssetScenario uses it to
            // stop its setup use case after returning from the asset page.
            GetScenario().OnStart();

            // While a device is marked as pairing, for example after returning from the barcode
            // page with a QR-built device, scanning is not restarted.
            if (_pairingDevice?.IsPairing != true)
                StartScanning();
        }

        public override void OnStop()
        {
            base.OnStop();

            // Likewise leaves the scan untouched while a device is marked as pairing.
            if (_pairingDevice?.IsPairing != true)
                StopScanning();
        }

        /// <summary>
        /// async void, so callers can't await it; the steps below run only after the progress popup
        /// is hidden, which also removes any progress a scenario left showing before calling this
        /// on failure.
        /// </summary>
        internal async void StartScanning()
        {
            await Popup.HideProgressAsync();

            IsScanning = true;
            ShowSensorNotFound = false;

            // Drops any previous selection, so a rescan or a scenario failure returns to a state
            // with no device being paired.
            StopPairingIfNecessary();

            // The current scenario's rules decide which sensor IDs are excluded or requested.
            await _scanSensorUseCase.ExecuteAsync(GetScenario().GetScanRules(), this);

            // Cancels a timer left by an earlier call so repeated rescans don't leave several
            // timers running.
            _scanTimer?.Cancel();
            _scanTimer = TimerUtils.StartTimer(_sensorScanningTime, () =>
            {
                // Example: after 30 s with an empty list and nothing selected, scanning stops and
                // ShowSensorNotFound becomes true; if even one device is listed, or one is being
                // paired, nothing changes.
                if (!this.NearbyDevices.Any() && _pairingDevice == null)
                {
                    this.StopScanning();
                    this.ShowSensorNotFound = true;
                }

                return false;
            });
        }

        /// <summary>
        /// The selected device, if any, is marked as pairing before the use case stops; that mark
        /// is what makes OnStart and OnStop skip scan control later.
        /// </summary>
        private void StopScanning()
        {
            IsScanning = false;

            _scanTimer?.Cancel();
            StartPairingIfNecessary();

            _scanSensorUseCase.Stop();
        }

        public ObservableCollection<DeviceModel> NearbyDevices
        {
            get { return Get<ObservableCollection<DeviceModel>>(); }
            set { Set(value); }
        }

        public bool IsScanning
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool ShowSensorNotFound
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public string Title
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public bool ShowPairByQr
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public ScanSensorScenario ScenarioType
        {
            get { return Get<ScanSensorScenario>(); }
            set { Set(value); }
        }

        private void CmdRescan()
        {
            StartScanning();
        }

        /// <summary>
        /// The device is stored before StopScanning so that StopScanning marks it as pairing, and
        /// only then is it handed to the scenario.
        /// </summary>
        private void CmdPair(DeviceModel device)
        {
            if (device == null)
                return;

            _pairingDevice = device;
            StopScanning();

            GetScenario().Execute(device);
        }

        private async Task CmdPairByQRCodeAsync()
        {
            await ReadSensorIdByQrCodeAsync();
        }

        /// <summary>
        /// Marshals to the main thread before touching the observable collection bound to the list.
        /// </summary>
        public void OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType)
        {
            TaskUtils.InvokeOnMainThread(() =>
            {
                // Devices are matched by Name, so two sensors reporting the same name share one
                // entry.
                var device = NearbyDevices.FirstOrDefault(x => x.Name == sensorDevice.Name);

                switch (changeType)
                {
                    case SensorStautusChangeType.Found:
                    case SensorStautusChangeType.Changed:
                        // A listed device only gets its range refreshed from signal strength; an
                        // unlisted one goes through the type filter in AddNearbyDevice and may be
                        // skipped there.
                        if (device != null)
                            device.Range = SensorDataUtils.GetSensorRangeFrom(sensorDevice.SignalStrength);
                        else
                            AddNearbyDevice(sensorDevice);
                        break;
                    // An exit for a device that isn't listed, such as one rejected by the type
                    // filter, is ignored.
                    case SensorStautusChangeType.Exits:
                        if (device != null)
                            NearbyDevices.Remove(device);
                        break;
                }
            });
        }

        /// <summary>
        /// Clears both flags, so neither the scanning indicator nor the not-found message is shown.
        /// </summary>
        public void OnScanError(ScanError error)
        {
            IsScanning = false;
            ShowSensorNotFound = false;
        }

        private void AddNearbyDevice(Device device)
        {
            // A null or empty filter admits every sensor; otherwise the device's type key is
            // computed and its SensorType must appear in the filter.
            var filter = _scanSensorParameters?.FilterBySensorTypes;
            if (filter != null && filter.Any())
            {
                var sensorTypeKey = SensorTypeUtils.GetSensorTypeKey(device);
                if (!filter.Contains(sensorTypeKey.SensorType))
                    return;
            }

            NearbyDevices.Add(new DeviceModel(device));
        }

        /// <summary>
        /// Stops scanning before opening the barcode page; without camera permission, scanning
        /// resumes instead, and the progress popup is hidden in both branches.
        /// </summary>
        private async Task ReadSensorIdByQrCodeAsync()
        {
            await Popup.ShowProgressAsync();
            StopScanning();
            
            if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
            {
                // Manual entry is limited to 8 characters, and the scan result is delivered to
                // OnQrScanEnd.
                BarcodeScanParameters scanParameters = new BarcodeScanParameters
                {
                    Title = Localization.GetString("Title_SerialNumber"),
                    HintText = Localization.GetString("Text_SensorSerialNumberBarcode"),
                    ScanEndAction = OnQrScanEnd,
                    ManualInputSettings = new ManualInputSettings
                    {
                        MaxLength = 8,
                        Placeholder = Localization.GetString("Title_SerialNumber"),
                    }
                };

                // closeCurrentPage false keeps this page on the stack, so the GoBackAsync in
                // OnQrScanEnd returns here.
                await Navigation.GoPageAsync<IBarcodeScanPage>(scanParameters, closeCurrentPage: false);
            }
            else
            {
                StartScanning();
            }

            await Popup.HideProgressAsync();
        }

        private async void OnQrScanEnd(string qrCode)
        {
            string sensorIdFromQR = null;
            // The lambda writes the captured sensorIdFromQR on every rule tried. Example: rule A
            // returns null and rule B returns an ID, so commissioningRule is B and sensorIdFromQR
            // holds B's ID. If no rule matches, it ends null and commissioningRule is null.
            var commissioningRule = _sensorCommissionings.FirstOrDefault(p =>
            {
                sensorIdFromQR = p.GetSensorIdFromQrCode(qrCode);
                return sensorIdFromQR != null;
            });

            // An empty ID also counts as no match and shows the error message.
            if (!string.IsNullOrEmpty(sensorIdFromQR))
                PairSensorBySensorId(sensorIdFromQR, commissioningRule.Key);
            else
                await Popup.ShowMessageAsync(Localization.GetString("Error_QRNoValidDeviceId"), isCancelable: true);

            // Navigates back from the barcode page after either outcome.
            await Navigation.GoBackAsync();
        }

        /// <summary>
        /// Builds a device from the ID and type key alone, with its range set to VeryClose, and
        /// then pairs it through the same CmdPair path as a listed device.
        /// </summary>
        private void PairSensorBySensorId(string sensorId, SensorTypeKey sensorTypeKey)
        {
            _pairingDevice = new DeviceModel(sensorId, sensorTypeKey)
            {
                Range = SensorRange.VeryClose,
            };

            // Marking it as pairing here means the OnStart that follows the barcode page's
            // GoBackAsync does not restart scanning.
            StartPairingIfNecessary();

            CmdPair(_pairingDevice);
        }

        /// <summary>
        /// Called by StartScanning and by the scenarios' success callbacks; it does nothing when no
        /// device is selected.
        /// </summary>
        internal void StopPairingIfNecessary()
        {
            if (_pairingDevice != null)
            {
                _pairingDevice.IsPairing = false;
                _pairingDevice = null;
            }
        }

        private void StartPairingIfNecessary()
        {
            if (_pairingDevice != null)
                _pairingDevice.IsPairing = true;
        }

        #region Scenarios

        /// <summary>
        /// Commissions the picked sensor to an asset and is the only scenario here that offers QR
        /// pairing; on success it opens the asset info page and remembers that it did so.
        /// </summary>
        private class AddAssetScenario : ViewModelScenarioBase<SensorScanViewModel>, ISensorScanScenario, SetupSensorForCommissioningUseCase.ICallback
        {
            private readonly SetupSensorForCommissioningUseCase _setupSensorForCommissioningUseCase;
            private bool _isNavigatedToAddAsset;

            public ScanSensorScenario Key => ScanSensorScenario.AddAsset;
            bool ISensorScanScenario.ShowPairByQr => true;

            public AddAssetScenario(SetupSensorForCommissioningUseCase setupSensorForCommissioningUseCase)
            {
                _setupSensorForCommissioningUseCase = setupSensorForCommissioningUseCase;
            }

            /// <summary>
            /// ExistingAsset comes straight from the navigation parameters and is passed on as
            /// given.
            /// </summary>
            async void ISensorScanScenario.Execute(DeviceModel device)
            {
                await _setupSensorForCommissioningUseCase.ExecuteAsync(new SetupSensorForCommissioningUseCase.Parameters
                {
                    Sensor = new SensorInformation
                    {
                        DeviceID = device.Name,
                        SensorTypeKey = device.SensorTypeKey,
                    },
                    ExistingAsset = VM._scanSensorParameters.AssetCurrent,
                }, this);
            }

            /// <summary>
            /// Already commissioned sensors are excluded from the scan.
            /// </summary>
            ScanSensorsUseCase.Parameters ISensorScanScenario.GetScanRules()
            {
                return new ScanSensorsUseCase.Parameters
                {
                    FilterOutSensorIds = VM._commissionedSensorIds,
                    ShowMessages = true,
                };
            }

            /// <summary>
            /// Acts only after a navigation to the asset page, and clears the flag so later starts
            /// don't call Stop again.
            /// </summary>
            void ISensorScanScenario.OnStart()
            {
                if (_isNavigatedToAddAsset)
                {
                    _isNavigatedToAddAsset = false;
                    _setupSensorForCommissioningUseCase.Stop();
                }
            }

            void SetupSensorForCommissioningUseCase.ICallback.OnSetupSensorForCommissioningSuccess(CommissioningParameters result)
            {
                VM.StopPairingIfNecessary();

                GoAddAssetPage(result);
            }

            /// <summary>
            /// Restarting the scan also clears the pairing device.
            /// </summary>
            void SetupSensorForCommissioningUseCase.ICallback.OnSetupSensorForCommissioningFail()
            {
                VM.StartScanning();
            }

            private async void GoAddAssetPage(CommissioningParameters navigationData)
            {
                _isNavigatedToAddAsset = true;
                await VM.Navigation.GoPageAsync<ISetAssetInfoPage>(navigationData);
            }
        }

        /// <summary>
        /// Writes the current asset's nameplate to the picked sensor without linking an asset,
        /// keeping the connection open; on success it hands the device back through
        /// SelectedDeviceResult and navigates back.
        /// </summary>
        private class AdvancedMeasurementScenario : ViewModelScenarioBase<SensorScanViewModel>, ISensorScanScenario, WriteNameplateUseCase.ICallback
        {
            private readonly WriteNameplateUseCase _writeNameplateUseCase;
            private DeviceModel _device;

            public ScanSensorScenario Key => ScanSensorScenario.AdvancedMeasurement;
            bool ISensorScanScenario.ShowPairByQr => false;

            public AdvancedMeasurementScenario(WriteNameplateUseCase writeNameplateUseCase)
            {
                _writeNameplateUseCase = writeNameplateUseCase;
            }

            async void ISensorScanScenario.Execute(DeviceModel device)
            {
                _device = device;
                
                // The progress popup stays up until the success callback hides it; on failure,
                // StartScanning hides it.
                await VM.Popup.ShowProgressAsync();

                await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
                {
                    WithoutAsset = new SensorInformation { DeviceID = device.Name, SensorTypeKey = device.SensorTypeKey },
                    Nameplate = new NameplateData(VM._scanSensorParameters.AssetCurrent.AssetProperties),
                    AutoConnectionClose = false,
                    ShowPopups = false,
                }, this);
            }

            ScanSensorsUseCase.Parameters ISensorScanScenario.GetScanRules()
            {
                return new ScanSensorsUseCase.Parameters
                {
                    FilterOutSensorIds = VM._commissionedSensorIds,
                    ShowMessages = true,
                };
            }

            void ISensorScanScenario.OnStart()
            {                
            }

            async void WriteNameplateUseCase.ICallback.OnWriteNameplateSuccess()
            {
                // The result is stored before navigating back, and the pairing device is cleared
                // last.
                VM._scanSensorParameters.SelectedDeviceResult = _device;
                
                await VM.Navigation.GoBackAsync();

                await VM.Popup.HideProgressAsync();

                VM.StopPairingIfNecessary();
            }

            async void WriteNameplateUseCase.ICallback.OnWriteNameplateFail(string message)
            {
                // Shows a fixed localized error rather than the message from the use case, then
                // resumes scanning.
                await VM.Popup.ShowMessageAsync(VM.Localization.GetString("Text_Error"), VM.Localization.GetString("Text_WriteNameplateHandHeldFail"));

                VM.StartScanning();
            }
        }

        /// <summary>
        /// Sets up the picked sensor for a firmware update with GoBackToHomePage set; this
        /// scenario's callbacks do no navigation themselves.
        /// </summary>
        private class FirmwareUpdateScenario : ViewModelScenarioBase<SensorScanViewModel>, ISensorScanScenario, SetupSensorForFirmwareUpdateUseCase.ICallback
        {
            private readonly SetupSensorForFirmwareUpdateUseCase _setupSensorForFirmwareUpdateUseCase;

            public ScanSensorScenario Key => ScanSensorScenario.UpdateSensorFirmware;
            bool ISensorScanScenario.ShowPairByQr => false;

            public FirmwareUpdateScenario(SetupSensorForFirmwareUpdateUseCase setupSensorForFirmwareUpdateUseCase)
            {
                _setupSensorForFirmwareUpdateUseCase = setupSensorForFirmwareUpdateUseCase;
            }

            async void ISensorScanScenario.Execute(DeviceModel device)
            {
                await _setupSensorForFirmwareUpdateUseCase.ExecuteAsync(new SetupSensorForFirmwareUpdateUseCase.Parameters
                {
                    WithoutAsset = new SensorInformation { DeviceID = device.Name, SensorTypeKey = device.SensorTypeKey },
                    GoBackToHomePage = true,
                }, this);
            }

            ScanSensorsUseCase.Parameters ISensorScanScenario.GetScanRules()
            {
                return new ScanSensorsUseCase.Parameters
                {
                    FilterOutSensorIds = VM._commissionedSensorIds,
                    ShowMessages = true,
                };
            }

            void ISensorScanScenario.OnStart()
            {
            }
            /// <summary>
            /// Success only clears the pairing device.
            /// </summary>
            void SetupSensorForFirmwareUpdateUseCase.ICallback.OnSelectSensorForFirmwareUpdateSuccess()
            {
                VM.StopPairingIfNecessary();
            }

            void SetupSensorForFirmwareUpdateUseCase.ICallback.OnSelectSensorForFirmwareUpdateFail()
            {
                VM.StartScanning();
            }
        }

        /// <summary>
        /// Replaces the current asset's sensor with the picked one; IsSensorDataChanged is reset
        /// before the run and set only on success, so the parameters show whether a replacement
        /// happened.
        /// </summary>
        private class ReplaceSensorScenario : ViewModelScenarioBase<SensorScanViewModel>, ISensorScanScenario, ReplaceSensorUseCase.ICallback
        {
            private readonly ReplaceSensorUseCase _replaceSensorUseCase;

            public ScanSensorScenario Key => ScanSensorScenario.ReplaceSensor;
            bool ISensorScanScenario.ShowPairByQr => false;

            public ReplaceSensorScenario(ReplaceSensorUseCase replaceSensorUseCase)
            {
                _replaceSensorUseCase = replaceSensorUseCase;
            }

            async void ISensorScanScenario.Execute(DeviceModel device)
            {
                VM._scanSensorParameters.IsSensorDataChanged = false;

                await _replaceSensorUseCase.ExecuteAsync(new ReplaceSensorUseCase.Parameters
                {
                    OriginalAsset = VM._scanSensorParameters?.AssetCurrent,
                    NewSensor = new SensorInformation
                    {
                        SensorTypeKey = device.SensorTypeKey,
                        DeviceID = device.Name,
                    },
                }, this);
            }

            ScanSensorsUseCase.Parameters ISensorScanScenario.GetScanRules()
            {
                return new ScanSensorsUseCase.Parameters
                {
                    FilterOutSensorIds = VM._commissionedSensorIds,
                    ShowMessages = true,
                };
            }

            void ISensorScanScenario.OnStart()
            {
            }

            /// <summary>
            /// Both branches navigate back once the message closes: with a warning, a dialog
            /// showing it is used; otherwise an auto-hiding success message is used.
            /// </summary>
            async void ReplaceSensorUseCase.ICallback.OnReplaceSensorSuccess(string warningMessage)
            {
                VM.StopPairingIfNecessary();
                VM._scanSensorParameters.IsSensorDataChanged = true;

                if (!string.IsNullOrEmpty(warningMessage))
                {
                    await VM.Popup.ShowMessageAsync(VM.Localization.GetString("Text_ReplaceSensorSuccess"), warningMessage, dialogClosedCallback: r => VM.Navigation.GoBackAsync());
                }
                else
                {
                    await VM.Popup.ShowMessageAndAutoHideAsync(message: VM.Localization.GetString("Text_ReplaceSensorSuccess"), onClosed: r => VM.Navigation.GoBackAsync());
                }
            }

            async void ReplaceSensorUseCase.ICallback.OnReplaceSensorError(string error)
            {
                // An empty error skips the dialog, but scanning resumes either way.
                if (!string.IsNullOrEmpty(error))
                {
                    await VM.Popup.ShowMessageAsync(VM.Localization.GetString("Text_Error"), error);
                }

                VM.StartScanning();
            }
        }

        /// <summary>
        /// Makes the picked sensor the master for the current asset as slave, with Enable set, and
        /// navigates back on success.
        /// </summary>
        private class SynchronizeMasterSlaveScenario : ViewModelScenarioBase<SensorScanViewModel>, ISensorScanScenario, SynchronizeMasterSlaveUseCase.ICallback
        {
            private readonly SynchronizeMasterSlaveUseCase _synchronizeMasterSlaveUseCase;

            public ScanSensorScenario Key => ScanSensorScenario.SyncMasterSlave;
            bool ISensorScanScenario.ShowPairByQr => false;

            public SynchronizeMasterSlaveScenario(SynchronizeMasterSlaveUseCase synchronizeMasterSlaveUseCase)
            {
                _synchronizeMasterSlaveUseCase = synchronizeMasterSlaveUseCase;
            }

            async void ISensorScanScenario.Execute(DeviceModel device)
            {
                VM._scanSensorParameters.IsSensorDataChanged = false;

                await _synchronizeMasterSlaveUseCase.ExecuteAsync(new SynchronizeMasterSlaveUseCase.Parameter
                {
                    Enable = true,
                    SlaveAsset = VM._scanSensorParameters?.AssetCurrent,
                    MasterSensorIdentifier = device.Name,
                }, this);
            }

            /// <summary>
            /// Unlike the other scenarios, the commissioned IDs are requested here rather than
            /// excluded, so only sensors already in the organization's list are offered.
            /// </summary>
            ScanSensorsUseCase.Parameters ISensorScanScenario.GetScanRules()
            {
                return new ScanSensorsUseCase.Parameters
                {
                    RequestedSensorIds = VM._commissionedSensorIds,
                    ShowMessages = true,
                };
            }

            void ISensorScanScenario.OnStart()
            {
            }

            async void SynchronizeMasterSlaveUseCase.ICallback.OnSyncMasterSlaveSuccess()
            {
                // The changed-data flag is set and the pairing device cleared before navigating
                // back.
                VM._scanSensorParameters.IsSensorDataChanged = true;
                VM.StopPairingIfNecessary();
                
                await VM.Navigation.GoBackAsync();
            }

            void SynchronizeMasterSlaveUseCase.ICallback.OnSyncMasterSlaveFail(string message)
            {
                // Restarting the scan also clears the pairing device.
                VM.StartScanning();
            }
        }

        #endregion Scenarios
    }
}
