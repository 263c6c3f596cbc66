namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners
{
    using Core.Command;
    using Sensors.SmartSensor.Base.Models;

    /// <summary>
    /// Defines an interface for a listener that listens for the write operation for pump sensor nameplates.
    /// </summary>
    /// <seealso cref="IPumpSensorProcessorListener"/>
    /// <seealso cref="IDeviceCommandListener{TError}" />
    public interface IWriteNameplateListener : IPumpSensorProcessorListener, IDeviceCommandListener<Sensors.SmartSensor.Base.Models.CommandError>
    {
        /// <summary>
        /// Called when nameplate write is completed successfully.
        /// </summary>
        void OnNameplateWriteSuccess();
    }
}
