using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Processors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Commands
{
    /// <summary>
    /// Command object for  sensor commands
    /// </summary>
    /// <typeparam name="TListener">The type of the listener.</typeparam>
    /// <typeparam name="TInput">The type of the input.</typeparam>
    /// <typeparam name="TOutput">The type of the output.</typeparam>
    /// <seealso cref="DRAVEVIO.Connectivity.SDK.Core.Command.DeviceCommandBase{TDevice, TListener, TInput, TOutput}" />
    public class SmartHMICommand<TListener, TInput, TOutput> : DeviceCommandBase<SmartHMIDeviceType, TListener, TInput, TOutput>
        where TListener : ISmartHMIProcessorListener
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartHMICommand{TListener, TInput, TOutput}"/> class.
        /// </summary>
        /// <param name="commandMetadata">The command metadata.</param>
        internal SmartHMICommand(CommandMetadata commandMetadata) : base(commandMetadata)
        {
        }

        /// <summary>
        /// Performs an implicit conversion from <see cref="CommandMetadata" /> to <see cref="SmartHMICommand{TListener,TInput,TOutput}" />.
        /// </summary>
        /// <param name="commandMetadata">The command metadata.</param>
        /// <returns>
        /// The result of the conversion.
        /// </returns>
        public static implicit operator SmartHMICommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            // Each conversion builds a new command around the metadata. This is what lets the
            // properties below hand out metadata where a typed command is expected, so every
            // property read yields a distinct command object.
            return new SmartHMICommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
    /// <summary>
    /// Command collection for sensor commands
    /// </summary>
    /// <seealso cref="CommandsBase" />
    public class SmartHMICommands : CommandsBase
    {
        /// <summary>
        /// Instance of the SmartHMICommands
        /// </summary>
        public static readonly SmartHMICommands Instance = new SmartHMICommands();

        /// <inheritdoc/>
        protected override bool IsConnectionRequired()
        {
            // The value is read from SmartHMIConfig on every call rather than cached here, so
            // changing that setting affects later commands without rebuilding Instance.
            return SmartHMIConfig.IsConnectionRequired;
        }


        /// <summary>
        /// Gets the read configuration command
        /// </summary>
        public SmartHMICommand<ISmartHMIProcessorListener, object, Models.SmartHMIConfiguration> ReadConfig => New<ReadConfigurationProcessor>();

        /// <summary>
        /// Gets the read measurements command
        /// </summary>
        public SmartHMICommand<ISmartHMIProcessorListener, object, Models.SmartHMIMeasurementsResponse> ReadMeasurements => New<ReadMeasurementsProcessor>();

        /// <inheritdoc />
        private SmartHMICommands() 
        {
        }

    }
}
