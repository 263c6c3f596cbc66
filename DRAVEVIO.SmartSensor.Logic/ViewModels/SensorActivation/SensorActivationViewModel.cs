/*
 * Runs the activation of one sensor with the method picked earlier, then signals completion.
 * Starting sets the status to Activating, starts a scan for the sensor's id, and for Vibration or
 * Nfc also starts the phone's vibration or NFC reading. ManualFlip and ButtonClick only scan. When
 * the scan reports the sensor, the view model stops scanning and opens a connection. A connection
 * marks the activation Completed, waits three seconds, closes the connection and runs the
 * parameters' EndAction. A null connection restarts the scan. The time-up command marks the
 * activation Failed, and _nfcScanning keeps the page's lifecycle events from tearing down an NFC
 * scan in progress.
 */
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.SensorActivation
{
    public class SensorActivationViewModel : PageBaseViewModel, ScanSensorsUseCase.ICallback
    {
        /// <summary>
        /// Initial ActivationTimeout; the same value is passed to StartVibration.
        /// </summary>
        private const int DefaultActivationTimeout = 60;
        private readonly ScanSensorsUseCase _scanSensorUseCase;
        private readonly IVibrationService _vibrationService;
        private readonly INfcService _nfcService;
        private readonly IConnectionManager _connectionManager;
        private ActivationParameters _parameters;
        /// <summary>
        /// Set only by the start command; PrepareActivation keeps Vibration and Nfc from starting
        /// automatically until it is true.
        /// </summary>
        private bool _userConfirmed;
        /// <summary>
        /// True only after StartScan reported success; StopNFC clears it.
        /// </summary>
        private bool _nfcScanning;

        public SensorActivationViewModel(ScanSensorsUseCase scanSensorsUseCase,
                                         IVibrationService vibrationService,
                                         INfcService nfcService,
                                        IConnectionManager connectionManager)
            : base(false)
        {
            _scanSensorUseCase = scanSensorsUseCase;
            _vibrationService = vibrationService;
            _nfcService = nfcService;
            _connectionManager = connectionManager;

            CreateCommand(CmdStartActivation);
            CreateCommand(CmdTimeIsUp);
            CreateCommand(CmdCancel);
        }

        public string SensorId
        {
            get => Get<string>("SensorId");
            set => Set<string>(value, "SensorId");
        }

        public ActivationStatus ActivationStatus
        {
            get => Get<ActivationStatus>("ActivationStatus");
            set => Set<ActivationStatus>(value, "ActivationStatus");
        }

        public int ActivationTimeout
        {
            get => Get<int>("ActivationTimeout");
            set => Set<int>(value, "ActivationTimeout");
        }

        public override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            ActivationTimeout = DefaultActivationTimeout;

            if (navigationData != null)
            {
                _parameters = navigationData as ActivationParameters;
                SensorId = _parameters.SensorId;
            }
        }

        public override void OnStart()
        {
            base.OnStart();

            // Trace for Nfc: the user taps start, so StartNFC sets the flag. OnStop then skips
            // StopActivation. When the page shows again, this branch calls StopActivation(false),
            // which marks the activation Failed and clears the flag.
            if (!_nfcScanning)
            {
                if (PrepareActivation())
                    StartActivation();
            }
            else // page appears after NFC popup closes.
            {
                StopActivation(false);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            if (!_nfcScanning)
            {
                StopActivation();
            }
        }

        /// <summary>
        /// After completion, back runs EndAction instead of a plain back navigation.
        /// </summary>
        public override async void OnBackRequested()
        {
            if (ActivationStatus == ActivationStatus.Completed)
                CompleteActivation();
            else
                await Navigation.GoBackAsync();
        }

        #region Commands

        /// <summary>
        /// Calls StartActivation directly, bypassing PrepareActivation, so the NFC-enabled check is
        /// not repeated here.
        /// </summary>
        private void CmdStartActivation()
        {
            _userConfirmed = true;
            StartActivation();
        }

        private void CmdTimeIsUp()
        {
            StopActivation(false);
        }

        private void CmdCancel()
        {
            OnBackRequested();
        }

        #endregion

        #region Activation

        private bool PrepareActivation()
        {
            // A finished or failed activation is not restarted when the page starts again.
            if (ActivationStatus == ActivationStatus.Completed ||
                ActivationStatus == ActivationStatus.Failed)
                return false;

            // ManualFlip and ButtonClick fall through to true, so they start as soon as the page
            // starts.
            switch (_parameters.ActivationMethod)
            {
                case ActivationMethod.Vibration:
                    return _userConfirmed; // vibration starts only after the user has tapped.

                case ActivationMethod.Nfc:
                    // PrepareNFC runs first, so the NFC-off popup appears on every start while NFC
                    // is off, even before the user confirms.
                    return PrepareNFC() && _userConfirmed;
            }

            return true;
        }

        private void StartActivation()
        {
            ActivationStatus = ActivationStatus.Activating;

            StartScanning();

            switch (_parameters.ActivationMethod)
            {
                case ActivationMethod.Vibration:
                    StartVibration();
                    break;

                case ActivationMethod.Nfc:
                    StartNFC();
                    break;
            }
        }

        /// <summary>
        /// null keeps the current status (used by OnStop), false sets Failed and true sets
        /// Completed. Scanning and the method's side action are stopped in every case.
        /// </summary>
        private void StopActivation(bool? success = null)
        {
            if (success.HasValue)
                ActivationStatus = success.Value ? ActivationStatus.Completed : ActivationStatus.Failed;

            StopScanning();

            switch (_parameters.ActivationMethod)
            {
                case ActivationMethod.Vibration:
                    StopVibration();
                    break;

                case ActivationMethod.Nfc:
                    StopNFC();
                    break;
            }
        }

        private void CompleteActivation()
        {
            // Does nothing when EndAction is null.
            _parameters.EndAction?.Invoke();
        }

        #endregion

        #region NFC

        private bool PrepareNFC()
        {
            if (!_nfcService.IsActive())
            {
                ShowNfcNotActivePopup();
                return false;
            }
            else
                return true;
        }

        private void StartNFC()
        {
            if (_nfcService.StartScan())
                _nfcScanning = true;
        }

        private void StopNFC()
        {
            _nfcScanning = false;
            _nfcService.StopScan();
        }

        private async void ShowNfcNotActivePopup()
        {
            await Popup.ShowMessageAsync(Localization.GetString("Activation_Nfc_NotEnabled_title"),
               Localization.GetString("Activation_Nfc_NotEnabled_desc"),
               confirmText: Localization.GetString("Button_OK"),
               dialogClosedCallback: _ => _nfcService.ActivateNfc()
               );
        }

        #endregion

        #region Vibration

        private void StartVibration()
        {
            _vibrationService.StartVibration(ActivationTimeout);
        }

        private void StopVibration()
        {
            _vibrationService.StopVibration();
        }

        #endregion

        #region Scanning

        /// <summary>
        /// async void and not awaited by StartActivation, so status and vibration or NFC are set
        /// while the scan is still starting. Results arrive through this object's ICallback
        /// methods.
        /// </summary>
        private async void StartScanning()
        {
            await _scanSensorUseCase.ExecuteAsync(new ScanSensorsUseCase.Parameters()
            {
                RequestedSensorIds = new[] { SensorId },
                ShowMessages = true
            },
                this);
        }

        private void StopScanning()
        {
            _scanSensorUseCase.Stop();
        }

        /// <summary>
        /// Any status change other than Exits counts as the sensor being found and starts a
        /// connect.
        /// </summary>
        void ScanSensorsUseCase.ICallback.OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType)
        {
            if (changeType != SensorStautusChangeType.Exits)
            {
                Connect(sensorDevice);
            }
        }

        /// <summary>
        /// Scan errors leave the status and the activation running unchanged.
        /// </summary>
        void ScanSensorsUseCase.ICallback.OnScanError(ScanError error)
        {
        }

        private async void Connect(Device device)
        {
            // Scanning is stopped before connecting; the retry path below restarts it.
            StopScanning();

            var connection = await _connectionManager.GetConnectionAsync(device);

            if (connection != null)
            {
                // The connection only proves the sensor is reachable. Success marks Completed and
                // stops vibration or NFC before the connection is closed.
                StopActivation(true);

                // Waits 3000 ms with the connection still open before closing it and running
                // EndAction.
                await Task.Delay(3000);

                await _connectionManager.CloseConnectionAsync(device);

                CompleteActivation();
            }
            else
            {
                // Status stays Activating, and vibration or NFC keep running while the scan
                // resumes.
                StartScanning(); // scanner can be stopped by OS.
            }
        }

        #endregion
    }
}
