/*
 * Typed command handle for SALT devices. It binds a listener type, which must extend
 * ISALTProcessorListener, and input and output types onto the base device command.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Core.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Commands
{
	public class SALTCommand<TListener, TInput, TOutput> : DeviceCommandBase<SALTDeviceType, TListener, TInput, TOutput>
        where TListener : ISALTProcessorListener
    {
        internal SALTCommand(CommandMetadata commandMetadata) : base(commandMetadata)
        {
        }

        /// <summary>
        /// Lets any CommandMetadata be used where this command type is expected, wrapping it in a
        /// new instance on each conversion.
        /// </summary>
        public static implicit operator SALTCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            return new SALTCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
