/*
 * Acts as the discovery front end: it splits requested device types by communication type and
 * starts or stops the shared ScanTask for each, registering itself as the scanner listener.
 * Advertised devices go to the device manager. A scanner error is forwarded to discovery
 * listeners, and then all scanning on that communication type stops. Its own set records the
 * requested types for IsScanning.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
    internal class ScannerManager : IScannerManager, IScannerListener
    {
        private readonly IInternalDeviceManager _deviceManager;

        private readonly IList<IDiscoveryListener> _listeners;

        private readonly HashSet<DeviceType> _scanningDeviceTypes;

        public ScannerManager(IInternalDeviceManager deviceManager)
        {
            _deviceManager = deviceManager;
            _listeners = new List<IDiscoveryListener>();
            _scanningDeviceTypes = new HashSet<DeviceType>();
        }

        public async Task StartDiscoveryAsync(params DeviceType[] deviceTypes)
        {
            LogUtils.Log("Starting...");

            // Null or empty input starts nothing.
            if (deviceTypes?.Any() != true)
            {
                return;
            }

            lock (_scanningDeviceTypes) _scanningDeviceTypes.UnionWith(deviceTypes);
            // Example: two Bluetooth types and one type of another communication type form two
            // groups, so there are two StartScanForAsync calls, one per ScanTask.
            var deviceTypeGroupsByComm = deviceTypes.GroupBy(d => d.GetCommunicationType());

            foreach (var deviceTypeGroup in deviceTypeGroupsByComm)
            {
                var communicationType = deviceTypeGroup.Key;
                var scanTask = ScanTask.Resolve(communicationType, this);
                var deviceTypesForCommunication = deviceTypeGroup.ToArray();
                await scanTask.StartScanForAsync(deviceTypesForCommunication);
            }
        }

        public async Task StopDiscoveryAsync(params DeviceType[] deviceTypes)
        {
            LogUtils.Log("Stopping...");

            if (deviceTypes?.Any() != true)
            {
                // When no types are given, every type this manager has recorded is stopped.
                lock (_scanningDeviceTypes) deviceTypes = _scanningDeviceTypes.ToArray();
            }

            lock (_scanningDeviceTypes) _scanningDeviceTypes.ExceptWith(deviceTypes);

            foreach (var deviceType in deviceTypes)
            {
                var scanTask = ScanTask.Resolve(deviceType.GetCommunicationType(), this);
                // Each type is stopped separately, so a ScanTask stops its scanner only once its
                // last type is removed.
                await scanTask.StopScanForAsync(deviceType);
            }
        }

        public void AddDiscoveryListener(IDiscoveryListener listener)
        {
            _listeners.Add(listener);
            // The same listener also receives device-range events from the device manager, so
            // removal must go through RemoveDiscoveryListener to undo both.
            _deviceManager.AddDeviceRangeListener(listener);
        }

        public void RemoveDiscoveryListener(IDiscoveryListener listener)
        {
            _listeners.Remove(listener);
            _deviceManager.RemoveDeviceRangeListener(listener);
        }

        public bool IsScanning(DeviceType deviceType)
        {
            // Reflects requested types, not whether a scanner is running; OnScannerError removes
            // the types of the failed communication type.
            return _scanningDeviceTypes.Contains(deviceType);
        }

        public void OnDeviceAdvertised(Device device)
        {
            _deviceManager.PutDeviceData(device);
        }

        /// <summary>
        /// Listeners are notified first. Resolve is then called without a listener, so the
        /// scanner's listener stays as it is, and finally the failed communication type's device
        /// types are dropped and its scan is stopped.
        /// </summary>
        public async void OnScannerError(ScanError error)
        {
            try
            {
                _listeners.DispatchEvents(p => p.OnError(error));
                var scanTask = ScanTask.Resolve(error.CommunicationType);
                lock (_scanningDeviceTypes) _scanningDeviceTypes.RemoveWhere(d => Equals(d.GetCommunicationType(), error.CommunicationType));

                await scanTask.StopScanForAllAsync();
            }
            catch { } // To avoid roll-downs from async void.
        }
    }
}
