/*
 * Carries one trend with two counters, Current and Total, which only code in this assembly can
 * set.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models
{
    public class GenericMachineTrendProgress
    {
        public int Current { get; internal set; }
        public int Total { get; internal set; }
        public GenericMachineTrend Trend { get; internal set; }
    }
}
