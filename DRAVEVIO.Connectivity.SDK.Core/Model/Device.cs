/*
 * Holds a discovered or caller-built device; the private constructor means instances come only
 * from the two Create factories. Equality and hashing use Id and DeviceType together, so the same
 * Id under two device types gives two distinct devices. Only the BLE factory sets HardwareType and
 * links the discovered device object.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    public class Device
    {
        private Device() { }

        public string Name { get; set; }

        public string ConnectionPasskey { get; set; }

        public int SignalStrength { get; set; }

        public DeviceType DeviceType { get; set; }

        public string HardwareType { get; private set; }

        public override bool Equals(object obj)
        {
            var device = obj as Device;
            // A null or non-Device argument makes device null, and Guid.Equals with null returns
            // false.
            return Id.Equals(device?.Id) && DeviceType == device?.DeviceType;
        }

        public override int GetHashCode()
        {
            var hashCode = 1946392771;
            // Overflow wraps in the default unchecked context; hashing the same two fields that
            // Equals compares keeps equal devices' hashes equal.
            hashCode = hashCode * -1521134295 + EqualityComparer<DeviceType>.Default.GetHashCode(DeviceType);
            hashCode = hashCode * -1521134295 + Id.GetHashCode();
            return hashCode;
        }

        internal Guid Id { get; set; }

        internal object DiscoveredDevice { get; set; }

        /// <summary>
        /// Copies fresh scan values onto an existing instance; ConnectionPasskey and HardwareType
        /// are left unchanged.
        /// </summary>
        internal void UpdateValuesWith(Device device)
        {
            Id = device.Id;
            Name = device.Name;
            SignalStrength = device.SignalStrength;
            DeviceType = device.DeviceType;
            DiscoveredDevice = device.DiscoveredDevice;
        }

        public static Device Create(Guid id, DeviceType deviceType, string name, string connectionPasskey)
        {
            return new Device
            {
                Id = id,
                DeviceType = deviceType,
                Name = name,
                ConnectionPasskey = connectionPasskey
            };
        }


        #region Internal Methods
        /// <summary>
        /// Creation of the BleDevice, with an optional name that replaces the advertised one
        /// </summary>
        internal static Device Create(IBleDevice bleDevice, DeviceType deviceType, string name = default, string hardwareType = default)
        {
            // A null bleDevice throws NullReferenceException here, and the device's Rssi becomes
            // SignalStrength.
            return new Device
            {
                Id = bleDevice.Id,
                DeviceType = deviceType,
                DiscoveredDevice = bleDevice,
                Name = name ?? bleDevice.Name,
                SignalStrength = bleDevice.Rssi,
                HardwareType = hardwareType
            };
        }



        #endregion

    }
}
