namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Commands
{
    using Core.Command;
    using Configurations;
    using Sensors.SmartSensor.Base.Listeners;

    /// <summary>
    /// A class which represents a Pump Sensor command.
    /// </summary>
    /// <typeparam name="TListener">The type of the listener</typeparam>
    /// <typeparam name="TInput">The type of the input parameter</typeparam>
    /// <typeparam name="TOutput">The type of the output parameter</typeparam>
    /// <seealso cref="DeviceCommandBase{TDeviceType, TDeviceListener, TInput, TOutput}"/>
    public class PumpSensorCommand<TListener, TInput, TOutput> : DeviceCommandBase<PumpSensorDeviceType, TListener, TInput, TOutput> where TListener : ISmartSensorProcessorListener
    {
        /// <summary>
        /// Internal, so code outside this assembly can obtain a command only through the implicit
        /// conversion from CommandMetadata or through a command catalog.
        /// </summary>
        internal PumpSensorCommand(CommandMetadata commandMetadata) : base(commandMetadata) { }

        /// <summary>
        /// An implicit conversion operator
        /// </summary>
        /// <param name="commandMetadata">The command meta data object which should be transformed into a command object</param>
        public static implicit operator PumpSensorCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            // Each conversion builds a new command object around the given metadata, so two
            // conversions never return the same instance.
            return new PumpSensorCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
