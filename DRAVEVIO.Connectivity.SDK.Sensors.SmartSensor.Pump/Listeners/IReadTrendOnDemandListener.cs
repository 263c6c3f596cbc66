namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners
{
    using Core.Command;
    using Models;
    using Sensors.SmartSensor.Base.Models;

    /// <summary>
    /// Defines an interface for a listener that listens to events from the <see cref="Processors.ReadTrendOnDemandProcessor"/> processor.
    /// </summary>
    /// <seealso cref="IPumpSensorProcessorListener"/>
    /// <seealso cref="IDeviceCommandListener{TError}" />
    public interface IReadTrendOnDemandListener : IPumpSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// Called when trend on demand is read.
        /// </summary>
        /// <param name="trend">The trend.</param>
        void OnTrendOnDemandRead(PumpSensorTrend trend);
    }
}
