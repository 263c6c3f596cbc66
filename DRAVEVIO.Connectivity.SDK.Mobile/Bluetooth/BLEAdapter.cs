/*
 * Exposes the Bluetooth LE adapter of the Plugin.BLE library through the SDK's own adapter
 * contract. Every member reads or calls P.Current.Adapter, the plugin's shared adapter, and
 * converts plugin objects to SDK types, and back, through PluginMapper. PluginMapper must be
 * initialized before any of these calls. Event subscriptions are bridged by keeping one wrapper
 * delegate per SDK handler, so the same wrapper can later be detached from the plugin event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using DRAVEVIO.Connectivity.SDK.Core;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.EventArgs;

using D = Plugin.BLE.Abstractions.Contracts;

using P = Plugin.BLE.CrossBluetoothLE;

using BleInterfaces = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using BleArgs = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts.Args;
using System.Threading;

namespace DRAVEVIO.Connectivity.SDK.Mobile.Bluetooth
{
    internal class BleAdapter : BleInterfaces.IBleAdapter
    {
        /// <summary>
        /// Maps each SDK handler to the lambda attached to the plugin event. Removal needs that
        /// same delegate instance, because a newly built lambda would not match and the plugin
        /// would keep calling the old one.
        /// </summary>
        readonly Dictionary<object, EventHandler<DeviceEventArgs>> _deviceAdvertisedDict;

        public BleAdapter()
        {
            _deviceAdvertisedDict = new Dictionary<object, EventHandler<DeviceEventArgs>>();
        }

        public BleArgs.BleScanMode ScanMode 
        { 
            // The scan mode is cast between the SDK and plugin enums by numeric value, so both
            // enums must keep the same underlying values.
            get => (BleArgs.BleScanMode)P.Current.Adapter.ScanMode;
            set => P.Current.Adapter.ScanMode = (ScanMode)value;
        }

        public IList<BleInterfaces.IBleDevice> ConnectedDevices => PluginMapper.Map<IList<BleInterfaces.IBleDevice>>(P.Current.Adapter.ConnectedDevices);

        public bool IsScanning => P.Current.Adapter.IsScanning;


        public event EventHandler<BleArgs.BleDeviceEventArgs> DeviceAdvertised 
        {
            add
            {
                // The wrapper is created only on the first add of a given handler. Each time it
                // runs, it maps the plugin DeviceEventArgs into BleDeviceEventArgs before invoking
                // the SDK handler.
                if (!_deviceAdvertisedDict.ContainsKey(value))
                {
                    _deviceAdvertisedDict.Add(value, (s, e) => value.Invoke(s, PluginMapper.Map<BleArgs.BleDeviceEventArgs>(e)));
                }
                P.Current.Adapter.DeviceAdvertised += _deviceAdvertisedDict[value];
            }
            remove
            {
                if (_deviceAdvertisedDict.ContainsKey(value))
                {
                    // Detaches the stored wrapper and then forgets it. A handler that was never
                    // added is ignored.
                    P.Current.Adapter.DeviceAdvertised -= _deviceAdvertisedDict[value];
                    _deviceAdvertisedDict.Remove(value);
                }
            }
        }

        public async Task<BleInterfaces.IBleDevice> ConnectToDeviceAsync(Guid deviceGuid, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Connects by a known device id without scanning, and the mapper wraps the plugin
            // device as a BleDevice.
            D.IDevice device = await P.Current.Adapter.ConnectToKnownDeviceAsync(deviceGuid, cancellationToken: cancellationToken);
            return PluginMapper.Map<BleInterfaces.IBleDevice>(device);
        }

        public async Task DisconnectDeviceAsync(BleInterfaces.IBleDevice bleDevice)
        {
            // The mapper unwraps a BleDevice back to the plugin device it holds, so bleDevice is
            // expected to be a BleDevice.
            Plugin.BLE.Abstractions.Contracts.IDevice device = PluginMapper.Map<Plugin.BLE.Abstractions.Contracts.IDevice>(bleDevice);
            await P.Current.Adapter.DisconnectDeviceAsync(device);
        }

        public async Task StartScanningForDevicesAsync(BleInterfaces.DeviceFilterDelegate deviceFilter = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            await P.Current.Adapter.StartScanningForDevicesAsync(
                deviceFilter: (device) =>
                {
                    // With no filter, every advertised device passes. Otherwise each plugin device
                    // is wrapped, the filter's out value is discarded, and only its bool result
                    // decides.
                    if (deviceFilter == null)
                        return true;
                    BleInterfaces.IBleDevice internalDevice = PluginMapper.Map<BleInterfaces.IBleDevice>(device);
                    return deviceFilter(internalDevice, out var _);
                },
                cancellationToken: cancellationToken
                );
        }

        public async Task StopScanningForDevicesAsync()
        {
            await P.Current.Adapter.StopScanningForDevicesAsync();
        }
    }
}
