/*
 * Registers the BLE configuration for the smart sensor base device type and turns discovered
 * devices into Device models. A discovered object qualifies only if it is an IBleDevice whose
 * device UUID equals the fixed service UUID, which has the same value as
 * Constants.ServiceIdAlpwise.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations
{
    [RegisterDeviceConfig("SmartSensorBaseDeviceType", typeof(SmartSensorBaseConfig))]
    internal class SmartSensorBaseConfig : DeviceConfig
    {
        protected static readonly Guid UUID = Guid.Parse("00005301-0000-0041-4c50-574953450000");
        public const bool IsConnectionRequired = true;

        public override DeviceType DeviceType => SmartSensorBaseDeviceType.Instance;

        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;

        public override bool IsPairingRequiredToCommunicate => true;

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            // A null return tells the caller that the object is not this device type, and this
            // check is what makes the IBleDevice cast below valid.
            if (!IsDeviceTypeMatching(discoveredDevice))
            {
                return null;
            }

            var bleDevice = (IBleDevice) discoveredDevice;
            // The device name goes through StringUtils.InsertHyphen before it is passed to
            // Device.Create.
            var deviceNameWithMAC = StringUtils.InsertHyphen(bleDevice.Name);
            var device = Device.Create(bleDevice, DeviceType, deviceNameWithMAC);
            return device;
        }

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            return discoveredDevice is IBleDevice service && service.GetDeviceUUID().Equals(UUID);
        }
    }
}
