using DRAVEVIO.SmartSensor.Common.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Common.Utils.Data
{
    public static class SensorDataUtils
    {
        /// <summary>
        /// Distance class of a sensor from its Bluetooth signal strength (RSSI, dBm).
        /// </summary>
        public static SensorRange GetSensorRangeFrom(int? signalStrength)
        {
            // A strength of 0 counts as no reading.
            if (signalStrength == null || signalStrength == 0) return SensorRange.OutOfRange;
            // -60 is Close, -61 to -80 is Medium, and below -80 is Far.
            if (signalStrength >= -60) return SensorRange.Close;
            if (signalStrength >= -80) return SensorRange.Medium;
            return SensorRange.Far;
        }
    }
}
