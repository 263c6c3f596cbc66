using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DeviceType = DRAVEVIO.Connectivity.SDK.Core.Model.DeviceType;

namespace DRAVEVIO.Connectivity.SDK.Sensor.HandHeld.Configurations
{
    /// <summary>
    /// The registration key is the same string that HandHeldDeviceType.ID returns.
    /// </summary>
    [RegisterDeviceConfig("HandHeldDeviceType", typeof(HandHeldConfig))]
    internal class HandHeldConfig : DeviceConfig
    {
        public const bool IsConnectionRequired = true;
        private const string HhNamePrefix = "SSHH";

        #region [ DeviceConfig Implementations ]

        public override DeviceType DeviceType => HandHeldDeviceType.Instance;
        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;
        public override bool IsPairingRequiredToCommunicate => true;
        public override int? RequestedMtuSize => 64;

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            // A match means the object is an IBleDevice with a non-null name, so the cast and the
            // Name read below cannot be null.
            if (!IsDeviceTypeMatching(discoveredDevice))
                return null;

            var device = discoveredDevice as IBleDevice;
            var deviceName = device.Name;

            return Device.Create(device, DeviceType, deviceName, null);
        }

        /// <summary>
        /// Analyze a discovered device, and see if it matches this device type (Handheld name convention: BLE name always starts with 'SSHH')
        /// </summary>
        /// <param name="discoveredDevice">A BLE device (is of type IBLEDevice, although a generic "object" type is expected)</param>
        /// <returns>True if IBleDevice name starts with "SSHH"</returns>
        public override bool IsDeviceTypeMatching(object discoveredDevice)
            => (discoveredDevice as IBleDevice)?.Name?.StartsWith(HhNamePrefix) ?? false;
        #endregion
    }
}
