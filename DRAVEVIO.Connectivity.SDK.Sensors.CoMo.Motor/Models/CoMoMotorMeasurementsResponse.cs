using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    /// <summary>
    /// Each property is filled by one step of ReadMeasurementsProcessor. A skipped or failed step
    /// leaves its default, and Trends may stay null.
    /// </summary>
    public class CoMoMotorMeasurementsResponse
    {
        public string FirmwareVersion { get; set; }
        public float BatteryVoltage { get; set; }
        public CoMoMotorNameplate Nameplate { get; set; }
        public IEnumerable<CoMoMotorTrendData> Trends { get; set; }
        public CoMoBatteryMonitoringMatrix BatteryMatrixConfiguration { get; set; }
    }
}
