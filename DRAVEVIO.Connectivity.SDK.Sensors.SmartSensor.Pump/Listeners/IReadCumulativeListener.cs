namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners
{
    using Core.Command;
    using Models;
    using Sensors.SmartSensor.Base.Models;

    /// <summary>
    /// Defines an interface for a listener that listens for the read operation for pump sensor cumulatives.
    /// </summary>
    /// <seealso cref="IPumpSensorProcessorListener"/>
    /// <seealso cref="IDeviceCommandListener{TError}" />
    public interface IReadCumulativeListener : IPumpSensorProcessorListener, IDeviceCommandListener<CommandError>
    {
        /// <summary>
        /// Called when cumulative is read.
        /// </summary>
        /// <param name="cumulative">The cumulative.</param>
        void OnCumulativeRead(PumpSensorCumulative cumulative);
    }
}
