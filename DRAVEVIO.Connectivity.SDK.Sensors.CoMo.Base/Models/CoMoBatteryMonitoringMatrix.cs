namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    /// <inheritdoc cref="BatteryMonitoringMatrix"/>
    public class CoMoBatteryMonitoringMatrix
    {
        /// <summary>
        /// Configuration Settings passed on the module
        /// </summary>
        public CoMoBatteryMatrixConfig BatteryMatrixConfig { get; set; }

        /// <summary>
        /// Time in Milliseconds since last power on
        /// </summary>
        public ulong SystemOnTimeMilliseconds { get; set; }

        /// <summary>
        /// Consumed battery charge in Ampere Hour
        /// </summary>
        public float ConsumedBatteryChargeAh { get; set; }

        /// <summary>
        /// Moving Average consumption of Battery in Ampere Hour
        /// </summary>
        public float MovingAverageConsumptionAh { get; set; }

        /// <summary>
        /// Remaining Battery Life Time in Days
        /// </summary>
        public int RemainingBatteryLifetime { get; set; }
    }
}
