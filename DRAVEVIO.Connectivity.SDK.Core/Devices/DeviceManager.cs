/*
 * Tracks devices reported by scanning. Known devices keep the latest data for every id ever seen,
 * and nearby devices are those heard recently. A last-seen time is kept per id. PutDeviceData
 * records a report and raises an enter or update event, then starts a five-second periodic check
 * that drops nearby devices silent for over 30 seconds and raises an exit event. Events reach
 * listeners only while ScannerManager reports that the device type is being scanned.
 * ScannerManager must therefore be set before the first report.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Core.Devices
{
    internal class DeviceManager : IInternalDeviceManager, IDeviceManager
    {
        /// <summary>
        /// Compared with the time since the last PutDeviceData for the id. For example, a device
        /// last seen 31 000 ms ago is dropped, and one seen 29 000 ms ago stays.
        /// </summary>
        private const int DeviceOutOfRangeTimeoutMilis = 30000; // 30 seconds in milliseconds
        private readonly IList<IDeviceRangeListener> _listeners;

        private readonly PeriodicTask _periodicTask;

        /// <summary>
        /// Uses local DateTime.Now, so a clock change shifts the elapsed times the periodic check
        /// sees.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, DateTime> _deviceTimesMap;
        private readonly ConcurrentDictionary<Guid, Device> _nearbyDevices;
        /// <summary>
        /// Only ever added to or replaced, never removed.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, Device> _knownDevices;

        public DeviceManager()
        {
            _listeners = new List<IDeviceRangeListener>();
            _nearbyDevices = new ConcurrentDictionary<Guid, Device>();
            _knownDevices = new ConcurrentDictionary<Guid, Device>();
            _deviceTimesMap = new ConcurrentDictionary<Guid, DateTime>();

            // Not started here. The first PutDeviceData starts it.
            _periodicTask = new PeriodicTask(TimeSpan.FromSeconds(5), CheckOutOfRangeDevices);
        }

        public Device GetDevice(string name)
        {
            // Enumeration order of a ConcurrentDictionary is not defined, so with duplicate names
            // it is not defined which device is returned. With no match, the default pair yields
            // null.
            return _knownDevices.LastOrDefault(p => p.Value.Name == name).Value;
        }

        public IEnumerable<Device> NearbyDevices => _nearbyDevices.Values.AsEnumerable();

        public IEnumerable<Device> KnownDevices => _knownDevices.Values;

        public void PutDeviceData(Device device)
        {
            if (device != null)
            {
                // The stored known device is always replaced by the newest instance, not merged.
                _knownDevices.AddOrUpdate(device.Id, device, (key, oldDevice) =>
                {
                    return device;
                });

                _deviceTimesMap.AddOrUpdate(device.Id, DateTime.Now, (key, oldValue) => DateTime.Now);

                // A device new to the nearby set raises enter. Otherwise its data is merged into
                // the instance already held and update is raised with that instance, so listeners
                // keep the same object reference across updates.
                if (!_nearbyDevices.ContainsKey(device.Id))
                {
                    // if the device doesn't exist, try to add it if we can
                    _nearbyDevices.TryAdd(device.Id, device);

                    OnDeviceEntersRange(device);
                }
                else
                {
                    var dev = _nearbyDevices.AddOrUpdate(device.Id, device, (key, existingDevice) =>
                    {
                        if (existingDevice != null)
                        {
                            existingDevice.UpdateValuesWith(device);
                            return existingDevice;
                        }

                        return device;
                    });

                    OnDeviceUpdate(dev);
                }

                // Restarts the check after the sweep has stopped it for lack of nearby devices.
                if (!_periodicTask.IsRunning) _periodicTask.Start();
            }
        }

        public void AddDeviceRangeListener(IDeviceRangeListener listener)
        {
            _listeners.Add(listener);
        }

        public void RemoveDeviceRangeListener(IDeviceRangeListener listener)
        {
            _listeners.Remove(listener);
        }

        public IScannerManager ScannerManager { get; set; }

        private void CheckOutOfRangeDevices()
        {
            // Stops the timer for the sweep and restarts it only if nearby devices remain, so it
            // sits idle when none are left.
            if (_periodicTask.IsRunning) _periodicTask.Stop();

            var devices = _nearbyDevices.Values.ToList();

            foreach (var device in devices)
            {
                // Devices whose type is not being scanned are never expired. They stay nearby
                // until scanning of that type resumes.
                if (ScannerManager.IsScanning(device.DeviceType))
                {
                    var millis = (DateTime.Now - _deviceTimesMap[device.Id]).TotalMilliseconds;
                    if (millis > DeviceOutOfRangeTimeoutMilis)
                    {
                        _nearbyDevices.TryRemove(device.Id, out Device d);

                        // Sets the signal on the removed instance, which is also the one listeners
                        // got from earlier events.
                        device.SignalStrength = 0;
                        OnDeviceExitsRange(device);
                    }
                }
            }

            if (_nearbyDevices.Any()) _periodicTask.Start();
        }

        private void OnDeviceEntersRange(Device device)
        {
            // When the type is not being scanned, the device is still added to the nearby set but
            // no event is raised.
            if (ScannerManager.IsScanning(device.DeviceType))
            {
                _listeners.DispatchEvents(p => p.OnDeviceEntersRange(device));
            }
        }

        private void OnDeviceUpdate(Device device)
        {
            if (ScannerManager.IsScanning(device.DeviceType))
            {
                _listeners.DispatchEvents(p => p.OnDeviceUpdate(device));
            }
        }

        private void OnDeviceExitsRange(Device device)
        {
            if (ScannerManager.IsScanning(device.DeviceType))
            {
                _listeners.DispatchEvents(p => p.OnDeviceExitsRange(device));
            }
        }
    }
}
