namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    /// <summary>
    /// Nameplate read request
    /// </summary>
    public class PumpSensorNameplateReadRequest
    {
        /// <summary>
        /// Firmware version
        /// </summary>
        public string FirmwareVersion { get; set; }
    }
}
