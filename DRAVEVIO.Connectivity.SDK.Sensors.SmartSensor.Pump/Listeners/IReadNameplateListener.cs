namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners
{
    using Core.Command;
    using Sensors.PumpSensor.Models;
    using Sensors.SmartSensor.Base.Models;

    /// <summary>
    /// Defines an interface for a listener that listens for the read operation for pump sensor nameplates.
    /// </summary>
    /// <seealso cref="IPumpSensorProcessorListener"/>
    /// <seealso cref="IDeviceCommandListener{TError}" />
    public interface IReadNameplateListener : IPumpSensorProcessorListener, IDeviceCommandListener<Sensors.SmartSensor.Base.Models.CommandError>
    {
        /// <summary>
        /// Called when nameplate is read.
        /// </summary>
        /// <param name="nameplate">The nameplate.</param>
        void OnNameplateRead(PumpSensorNameplate nameplate);

        /// <summary>
        /// Called when no nameplate is saved for the connected sensor.
        /// </summary>
        /// <param name="nameplate">The nameplate.</param>
        void OnNoNameplateSet(PumpSensorNameplate nameplate);
    }
}
