/*
 * Battery status that wraps the matrix configuration with a system on-time in milliseconds,
 * consumed charge and a moving average consumption in amp-hours, and an integer remaining lifetime
 * whose unit is not named.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.BatteryMatrixConfiguration
{
    public class CoMoBatteryMonitoringMatrixValueModel
    {
        public CoMoBatteryMatrixConfigurationValueModel BatteryMatrixConfig { get; set; }
        public ulong SystemOnTimeMilliseconds { get; set; }
        public float ConsumedBatteryChargeAh { get; set; }
        public float MovingAverageConsumptionAh { get; set; }
        public int RemainingBatteryLifetime { get; set; }
    }
}
