using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class SensorTypeExtensions
    {
        /// <summary>
        /// The first firmware version the SDK supports for the sensor type (null when the SDK names none).
        /// </summary>
        public static string GetDefaultFirmwareVersion(this SensorType sensorType)
        {
            // Any sensor type other than these three returns null, so callers must handle a
            // missing default version.
            switch (sensorType)
            {
                case SensorType.SmartSensor: return Connectivity.SDK.Sensors.SmartSensor.Motor.Constants.Firmware.Version7_8;
                case SensorType.Pump: return Connectivity.SDK.Sensors.SmartSensor.Pump.Constants.Firmware.Version1_5;
                case SensorType.GenericMachine: return Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Constants.Firmware.Version1_0;
                default: return null;
            }
        }
    }
}
