/*
 * Runs Bluetooth LE device discovery for a set of device types and reports matches and failures to
 * a single listener. StartScanAsync sets up the BLE manager on first use and checks permission,
 * availability and power. It then stops any running scan and starts the adapter scan with a filter
 * built from the device configs of the requested types. Advertised devices arrive through the
 * adapter event, are matched against the same configs again and turned into device models before
 * reaching the listener. The start, stop and event paths share the requested types, the scanning
 * flag and the current cancellation source, and clearing the types on stop makes later
 * advertisements be ignored.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;

namespace DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth
{
    internal class BluetoothScanner : IScanner
    {
        /// <summary>
        /// Identifies the scan this scanner currently owns; StartScanAsync compares against it to
        /// tell whether a newer scan has replaced its own.
        /// </summary>
        private CancellationTokenSource _cancellation;
        /// <summary>
        /// Stays null until InitBluetooth gets past the permission check, so a refused permission
        /// makes the next StartScanAsync try initialisation again.
        /// </summary>
        private IBleManager _bluetoothLE;
        private readonly IPlatformServices _platformServices;

        private IScannerListener _listener;

        /// <summary>
        /// Is scanning device flag
        /// </summary>
        public bool IsScanning { get; private set; }

        /// <summary>
        /// Identify type of scanning DeviceType
        /// </summary>
        private DeviceType[] _scanningDeviceTypes;

        public BluetoothScanner()
        {
            _platformServices = ConnectivityCoreSdk.PlatformServices;
        }

        /// <summary>
        /// Starting scan of devices
        /// </summary>
        /// <param name="deviceTypes">For filter scanning</param>
        public async Task StartScanAsync(DeviceType[] deviceTypes)
        {
            if (_bluetoothLE == null)
                InitBluetooth();
            // When InitBluetooth stopped at the permission check, the manager is still null and
            // this returns without a second error, since the permission error was already
            // reported.
            if (!CheckBluetooth()) return;
            // Ends any previous scan first so that only one adapter scan runs at a time.
            await StopScanAsync();

            _scanningDeviceTypes = deviceTypes;

            // This query is lazy: each call of Filter enumerates it again and calls
            // GetDeviceConfig for each type until one matches.
            var deviceConfigs = deviceTypes?.Select(d => ConfigResolver.GetDeviceConfig(d));
            // Create scanning filter function
            bool Filter(IBleDevice device, out DeviceType deviceType)
            {
                // The first matching config in the order of deviceTypes wins and supplies the
                // reported device type.
                var conf = deviceConfigs.FirstOrDefault(p => p.IsDeviceTypeMatching(device));
                deviceType = conf?.DeviceType;
                return conf != null;
            }

            IsScanning = true;
            var cancellation = new CancellationTokenSource();
            _cancellation = cancellation;

            await _bluetoothLE.Adapter.StartScanningForDevicesAsync(Filter, cancellation.Token);

            // When the adapter scan ends on its own, this stops the scan; if another
            // StartScanAsync swapped in its own source meanwhile, that newer scan is left running.
            if (_cancellation == cancellation)
                await StopScanAsync();
        }

        public async Task StopScanAsync()
        {
            if (IsScanning)
            {
                IsScanning = false;
                _cancellation.Cancel();
                await _bluetoothLE.Adapter.StopScanningForDevicesAsync();
            }
            // Cleared even when no scan was running, so OnDeviceAdvertised drops any advertisement
            // that arrives after a stop.
            _scanningDeviceTypes = null;
        }

        /// <summary>
        /// Sets subscriber to indicator events scanner device
        /// </summary>
        /// <param name="listener">listener object</param>
        public void SetScannerListener(IScannerListener listener)
        {
            _listener = listener;
        }

        #region Support methods

        /// <summary>
        /// Initiate bluetooth
        /// </summary>
        private void InitBluetooth()
        {
            // check permissions
            var permissionState = _platformServices.CheckBluetoothPermissions();
            if (!permissionState.IsOK)
            {
                NotifyError(ScanErrorType.MissingPermission, permissionState);
                return;
            }

            _bluetoothLE = ConnectivityCoreSdk.Container.Resolve<IBleManager>();
            _bluetoothLE.Adapter.ScanMode = BleScanMode.LowLatency;
            // The handler is attached only here, and this method runs only while the manager is
            // null, so it is attached once per scanner.
            _bluetoothLE.Adapter.DeviceAdvertised += OnDeviceAdvertised;
        }

        /// <summary>
        /// Check bluetooth and bluetooth adapter on available and on
        /// </summary>
        /// <returns></returns>
        private bool CheckBluetooth()
        {
            if (_bluetoothLE == null) return false;
            if (!_bluetoothLE.IsAvailable)
            {
                NotifyError(ScanErrorType.ConnectionIsNotAvailable, "BLE is not available in the device");
                return false;
            }

            if (!_platformServices.IsBluetoothOn())
            {
                NotifyError(ScanErrorType.ConnectionIsNotEnabled, "BLE is not turned on");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Handler of the receiving device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDeviceAdvertised(object sender, BleDeviceEventArgs e)
        {
            // Null between scans, so events the adapter raises outside an active scan are ignored.
            if (_scanningDeviceTypes != null)
            {
                var deviceConfigs = _scanningDeviceTypes?.Select(d => ConfigResolver.GetDeviceConfig(d));
                var deviceConfig = deviceConfigs.FirstOrDefault(p => p.IsDeviceTypeMatching(e.Device));
                var device = deviceConfig?.ResolveDeviceModel(e.Device);
                // A device whose config yields no model is dropped, and nothing is reported when
                // no listener is set.
                if (device != null) _listener?.OnDeviceAdvertised(device);
            }
        }

        /// <summary>
        /// Notify about error scanner
        /// </summary>
        /// <param name="errorType">Type of error </param>
        /// <param name="detail">Additional info</param>
        private void NotifyError(ScanErrorType errorType, object detail = null)
        {
            var error = new ScanError(errorType)
            {
                Detail = detail,
                CommunicationType = CommunicationType.BluetoothLE
            };
            // Without a listener the error is dropped, so a listener set after StartScanAsync
            // misses the errors from that call.
            _listener?.OnScannerError(error);
        }
        #endregion
    }
}
