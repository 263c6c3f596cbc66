/*
 * Wraps command metadata as a typed Star device command, binding a listener type limited to SALT
 * processor listeners plus input and output types. Callers outside the assembly get instances only
 * through the implicit conversion, because the constructor is internal.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Star.Commands
{
    /// <inheritdoc />
    public class SALTStarCommand<TListener, TInput, TOutput> : DeviceCommandBase<SALTStarDeviceType, TListener, TInput, TOutput>
        where TListener : ISALTProcessorListener
    {
        internal SALTStarCommand(CommandMetadata commandMetadata) :
            base(commandMetadata)
        {
        }

        /// <summary>
        ///     Implicit cast from <see cref="CommandMetadata" /> to <see cref="SALTStarCommand{TListener,TInput,TOutput}" />
        /// </summary>
        /// <param name="commandMetadata">Command to be cast</param>
        public static implicit operator SALTStarCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            // Each conversion builds a new wrapper; nothing is cached.
            return new SALTStarCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
