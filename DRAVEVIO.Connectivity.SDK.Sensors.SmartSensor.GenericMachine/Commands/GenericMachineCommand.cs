using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Command.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Commands
{
    /// <summary>
    /// Defines a GenericMachine specific command descriptor.
    /// </summary>
    /// <typeparam name="TListener">The listener type associated with this command.</typeparam>
    /// <typeparam name="TInput">The data type of the input.</typeparam>
    /// <typeparam name="TOutput">The data type of the output.</typeparam>
    /// <seealso cref="DeviceCommandBase{GenericMachineDeviceType, TListener, TInput, TOutput}" />
    public class GenericMachineCommand<TListener, TInput, TOutput> : DeviceCommandBase<GenericMachineDeviceType, TListener, TInput, TOutput>
        where TListener : ISmartSensorProcessorListener
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenericMachineCommand{TListener, TInput, TOutput}"/> class.
        /// </summary>
        /// <param name="commandMetadata">The command metadata.</param>
        internal GenericMachineCommand(CommandMetadata commandMetadata) : base(commandMetadata)
        { }

        /// <summary>
        /// Performs an implicit conversion from <see cref="CommandMetadata"/> to <see cref="GenericMachineCommand{TListener, TInput, TOutput}"/>.
        /// </summary>
        /// <param name="commandMetadata">The command metadata.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator GenericMachineCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            // Every conversion builds a new descriptor, so converting the same metadata twice
            // never yields the same reference. Being implicit, it lets a CommandMetadata value be
            // used wherever this typed command is expected, with no cast at the call site.
            return new GenericMachineCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
