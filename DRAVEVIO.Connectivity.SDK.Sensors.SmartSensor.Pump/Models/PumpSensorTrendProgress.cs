namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models
{
    /// <summary>
    /// A class which holds progress of trend reading from a pump sensor.
    /// It can hold a single trend along with progress expressed as current and total number of 
    /// trends to be read.
    /// </summary>
    public class PumpSensorTrendProgress
    {
        /// <summary>
        /// Gets the current number of already read trends
        /// </summary>
        public int Current { get; internal set; }

        /// <summary>
        /// Gets the total number of trends to be read
        /// </summary>
        public int Total { get; internal set; }

        /// <summary>
        /// Gets the just read trend
        /// </summary>
        public PumpSensorTrend Trend { get; internal set; }
    }
}
