/*
 * Registers the pump sensor config under "PumpSensorDeviceType" and decides whether a discovered
 * device is a pump sensor.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Configurations
{
    using SDK.Core.CommunicationTypes.Bluetooth.Contracts;
    using SDK.Core.Config;
    using SDK.Core.Extensions;
    using SDK.Core.Model;
    using SDK.Sensors.SmartSensor.Base.Configurations;
    
    [RegisterDeviceConfig("PumpSensorDeviceType", typeof(PumpSensorConfig))]
    internal class PumpSensorConfig : SmartSensorBaseConfig
    {
        public override DeviceType DeviceType { get { return PumpSensorDeviceType.Instance; } }

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;
            string pump = "P";
            // Both tests must hold; a non-BLE object, a mismatching UUID or a null name yields
            // false instead of throwing.
            return (bleDevice?.GetDeviceUUID().Equals(UUID) == true) && bleDevice?.Name?.StartsWith(pump) == true;
        }
    }
}
