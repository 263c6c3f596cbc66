using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners
{
    /// <summary>
    /// Interface to catch the response of a <see cref="Commands.CoMoPumpCommands.ReadTrendOnDemand"/> command.
    /// </summary>
    public interface IReadTrendOnDemandListener : ICoMoPumpProcessorListener
    {
        /// <summary>
        /// Indicates that a valid response is received from the sensor for the TrendOnDemand data.
        /// </summary>
        /// <param name="trend">The latest on demand trend read from CoMo module</param>
        void OnTrendOnDemandRead(CoMoPumpTrendData trend);
    }
}
