using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    /// <summary>
    /// Nameplate write request
    /// </summary>
    public class PumpSensorNameplateWriteRequest : PumpSensorNameplateReadRequest
    {
        /// <summary>
        /// Nameplate model
        /// </summary>
        public PumpSensorNameplate NameplateModel { get; set; }
    }
}
