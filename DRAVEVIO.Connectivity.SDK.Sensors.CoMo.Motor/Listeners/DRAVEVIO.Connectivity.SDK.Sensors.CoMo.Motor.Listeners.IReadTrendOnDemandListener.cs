using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners
{
    /// <summary>
    /// Interface which should be implemented if the consuming app uses ReadTrendOnDemand command.
    /// </summary>
    /// <seealso cref="ICoMoProcessorListener" />
    public interface IReadTrendOnDemandListener : ICoMoMotorProcessorListener
    {
        /// <summary>Triggered when a trend on demand is read.</summary>
        /// <param name="trend">The trend read from device.</param>
        void OnTrendOnDemandRead(CoMoMotorTrendData trend);
    }
}
