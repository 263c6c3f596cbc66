/*
 * Wraps command metadata in a command typed by the pump device type, a listener, and input and
 * output types. Because the constructor is internal, other assemblies turn CommandMetadata into
 * such a command through the implicit conversion.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;


namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Commands
{
    /// <summary>
    ///     Represents a CoMo Pump command.
    /// </summary>
    public class CoMoPumpCommand<TListener, TInput, TOutput> :DeviceCommandBase< CoMoPumpDeviceType, TListener, TInput, TOutput>
        where  TListener : ICoMoProcessorListener
    {
        internal CoMoPumpCommand(CommandMetadata commandMetadata)
            : base(commandMetadata)
        { }

        /// <summary>
        ///     Converts CommandMetadata to a CoMoPumpCommand.
        /// </summary>
        public static implicit operator CoMoPumpCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            // Each conversion builds a new wrapper, and nothing is cached.
            return new CoMoPumpCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
