/*
 * Holds a list of battery matrix entries together with an initial charge and a leakage figure at
 * 25 degrees, both named in amp-hours.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.BatteryMatrixConfiguration
{
    public class CoMoBatteryMatrixConfigurationValueModel
    {
        public List<CoMoBatteryMatrixEntryValueModel> BatteryMonitoringList { get; set; }
        public float BatteryInitalChargeAh { get; set; }
        public float BatteryLeakageAt25DegAh { get; set; }
    }
}
