using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <summary>
    /// Battery monitoring settings. The list is not created here and stays null until assigned;
    /// both charge values are in ampere hours.
    /// </summary>
    public class CoMoBatteryMatrixConfig
    {
        /// <summary>
        /// The list of active CoMo BLE modules
        /// </summary>
        public List<CoMoBatteryMatrixEntry> BatteryMonitoringList { get; set; }

        /// <summary>
        /// Initial charge of the battery
        /// </summary>        
        public float BatteryInitalChargeAh { get; set; }

        /// <summary>
        /// Leakage of the battery
        /// </summary>
        public float BatteryLeakageAt25DegAh { get; set; }
    }
}
