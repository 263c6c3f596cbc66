/*
 * Registers this configuration under the smart sensor device type and decides whether a discovered
 * device belongs to it.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Configurations
{
    [RegisterDeviceConfig(nameof(SmartSensorDeviceType), typeof(SmartSensorConfig))]
    internal class SmartSensorConfig : SmartSensorBaseConfig
    {
        public override DeviceType DeviceType => SmartSensorDeviceType.Instance;

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;

            // A device that is null or not an IBleDevice yields false through the
            // null-conditional. A device also needs a matching UUID and a name starting with "S",
            // and a null name yields false rather than throwing.
            return bleDevice?.GetDeviceUUID().Equals(UUID) == true && bleDevice.Name?.StartsWith("S") == true;
        }
    }
}
