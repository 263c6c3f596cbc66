using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Commands
{
    /// <summary>
    /// This class defines command to be technology agnostic
    /// </summary>
    /// <typeparam name="TListener">Listener Type</typeparam>
    /// <typeparam name="TInput">Input Model for the command</typeparam>
    /// <typeparam name="TOutput">Ouput Model for the command</typeparam>

    public class AmbientSensorCommand<TListener, TInput, TOutput> : DeviceCommandBase<AmbientSensorDeviceType, TListener, TInput, TOutput>
        where TListener : IAmbientSensorProcessorListener
    {

        /// <summary>
        /// It also uses implicit operator to convert the metadata into the command.
        /// </summary>
        internal AmbientSensorCommand(CommandMetadata commandMetadata) : base(commandMetadata)
        {

        }
        /// <summary>
        /// Returns <see cref="AmbientSensorCommand{TListener, TInput, TOutput}"/>
        /// </summary>
        /// <param name="commandMetadata">Command Metadata</param>
        public static implicit operator AmbientSensorCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            // Every conversion builds a new command instance with no caching. Since the
            // constructor is internal, this operator is the only way code outside the assembly can
            // turn metadata into a typed command. The metadata goes to the base constructor
            // unchanged.
            return new AmbientSensorCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
