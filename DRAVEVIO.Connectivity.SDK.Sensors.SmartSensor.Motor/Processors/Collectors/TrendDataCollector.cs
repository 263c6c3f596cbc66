using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Constants;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors.Collectors
{
    /// <summary>
    /// Responsible of collecting trend packets.
    /// </summary>
    internal class TrendDataCollector : TrendDataCollectorBase
    {
        /// <summary>
        /// Initializes an instance of <see cref="TrendDataCollector"/>.
        /// </summary>
        /// <param name="firmwareVersion">The firmware version.</param>
        /// <param name="trendCount">The expected number of trend packets.</param>
        internal TrendDataCollector(string firmwareVersion, int trendCount)
            : base(SensorParameters.GetTrendSize(firmwareVersion), trendCount)
        {
        }
    }
}
