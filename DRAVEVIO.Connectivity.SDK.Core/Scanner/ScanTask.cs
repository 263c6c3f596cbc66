/*
 * Keeps one scan loop per communication type, shared through a static map that Resolve fills on
 * first use. Each instance tracks the device types requested for its scanner, and starting a scan
 * restarts the scanner with the whole set. A periodic task built with a five-second interval calls
 * InvokeScanningAsync without forcing, which restarts the scanner only when it is not scanning.
 * Removing the last device type stops both the periodic task and the scanner.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
    internal class ScanTask
    {
        #region Private members
        private static readonly Dictionary<CommunicationType, ScanTask> _scannerMap = new Dictionary<CommunicationType, ScanTask>();

        private readonly IScanner _scanner;
        private readonly PeriodicTask _periodicTask;
        private readonly HashSet<DeviceType> _scanningDeviceTypes;
        #endregion

        #region Ctor
        /// <summary>
        /// Creates a ScanTask that launches scanner periodically while asked
        /// </summary>
        /// <param name="scanner">scanner to launch</param>
        private ScanTask(IScanner scanner)
        {
            _scanner = scanner;
            _scanningDeviceTypes = new HashSet<DeviceType>();
            _periodicTask = new PeriodicTask(
                TimeSpan.FromSeconds(5),
                async () => await InvokeScanningAsync(false));
        }
        #endregion

        #region Public methods
        public async Task StartScanForAsync(params DeviceType[] devicetypes)
        {
            if (devicetypes?.Any() == true)
            {
                lock (_scanningDeviceTypes)
                {
                    // UnionWith relies on DeviceType equality by ID, so adding a type twice keeps
                    // a single entry.
                    _scanningDeviceTypes.UnionWith(devicetypes);
                }

                // Forcing restarts a running scan so the new set takes effect at once.
                await InvokeScanningAsync(true);
            }
        }

        /// <summary>
        /// Stop scan for a given list of devices, use StopScanForAllAsync to remove all devices
        /// </summary>
        public async Task StopScanForAsync(params DeviceType[] devicetypes)
        {
            if (devicetypes?.Any() == true)
            {
                lock (_scanningDeviceTypes)
                {
                    // When types remain, the running scan keeps its old list, and the smaller set
                    // is used from the next restart.
                    _scanningDeviceTypes.ExceptWith(devicetypes);
                }

                // if there is no more devices to scan for, stop
                if (_scanningDeviceTypes.Count == 0)
                {
                    _periodicTask.Stop();
                    if (_scanner.IsScanning) await _scanner.StopScanAsync();
                }
            }
        }

        public async Task StopScanForAllAsync()
        {
            lock (_scanningDeviceTypes)
            {
                _scanningDeviceTypes.Clear();
            }

            // Unlike StopScanForAsync, this stops the periodic task and the scanner even when
            // nothing was being scanned for.
            _periodicTask.Stop();
            if (_scanner.IsScanning) await _scanner.StopScanAsync();
        }
        #endregion

        #region Private methods
        private async Task InvokeScanningAsync(bool forceRestart)
        {
            // Periodic calls return here while the scanner is still running.
            if (_scanner.IsScanning && !forceRestart) return;

            // we stop periodic and scanner so we can call this method (to resume scan if forceRestart)
            if (_periodicTask.IsRunning) _periodicTask.Stop();
            if (_scanner.IsScanning) await _scanner.StopScanAsync();

            // scan for remaining device types
            if(_scanningDeviceTypes.Count > 0)
            {
                DeviceType[] startScanDeviceTypes;
                lock (_scanningDeviceTypes)
                {
                    // The scanner receives a snapshot copied under the lock.
                    startScanDeviceTypes = _scanningDeviceTypes.ToArray();
                }

                await _scanner.StartScanAsync(startScanDeviceTypes);
                // The periodic task restarts only after StartScanAsync completes; with no types
                // left, or if starting throws, it stays stopped.
                _periodicTask.Start();
            }
        }
        #endregion

        #region Static methods
        public static ScanTask Resolve(CommunicationType communicationType, IScannerListener listener = null)
        {
            if (!_scannerMap.ContainsKey(communicationType))
            {
                var scanner = communicationType.GetConfig().ResolveScanner();
                // The scanner is resolved from the communication type's config once, and later
                // calls reuse the same ScanTask.
                _scannerMap[communicationType] = new ScanTask(scanner);
            }

            // A non-null listener is passed to the scanner's SetScannerListener on every call; a
            // null one leaves the scanner untouched.
            if (listener != null) _scannerMap[communicationType]._scanner.SetScannerListener(listener);
            return _scannerMap[communicationType];
        }
        #endregion
    }
}
