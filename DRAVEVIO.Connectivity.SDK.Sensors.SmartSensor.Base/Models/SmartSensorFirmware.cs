namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models
{
    /// <summary>
    /// The firmware of the sensor.
    /// </summary>
    public class SmartSensorFirmware
    {
        /// <summary>
        /// Firmware Data.
        /// </summary>
        public byte[] FileContent { get; set; }
    }
}
