/*
 * Trend collector whose per-trend byte size is looked up from the firmware version through
 * SensorParameters; all collecting logic lives in the base class.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Processors.Collectors
{
    internal class TrendDataCollector : TrendDataCollectorBase
    {
        internal TrendDataCollector(string firmwareVersion, int trendCount)
            : base(SensorParameters.GetTrendSize(firmwareVersion), trendCount)
        {
        }
    }
}
