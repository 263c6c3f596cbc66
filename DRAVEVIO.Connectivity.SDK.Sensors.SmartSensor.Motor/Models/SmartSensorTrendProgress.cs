namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models
{
    /// <summary>
    /// Defines the smart sensor trend progress.
    /// </summary>
    public class SmartSensorTrendProgress
    {
        /// <summary>
        /// Gets the current progress.
        /// </summary>
        public int Current { get; internal set; }

        /// <summary>
        /// Gets the total progress.
        /// </summary>
        public int Total { get; internal set; }

        /// <summary>
        /// Gets the most recent trend read.
        /// </summary>
        public SmartSensorTrend Trend { get; internal set; }
    }
}
