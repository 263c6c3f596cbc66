using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Ultra.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Ultra.Commands
{
    /// <summary>
    /// Commands that can be called on the SALT Ultra device.
    /// </summary>
    /// <typeparam name="TListener">The type of the listener handler.</typeparam>
    /// <typeparam name="TInput">The type of the parameters object used as input to the command.</typeparam>
    /// <typeparam name="TOutput">The type of the output used as output of the command.</typeparam>
    public class SALTUltraCommand<TListener, TInput, TOutput> :
        DeviceCommandBase<SALTUltraDeviceType, TListener, TInput, TOutput>
        where TListener : ISALTProcessorListener
    {
        /// <summary>
        /// Internal command constructor.
        /// </summary>
        /// <param name="commandMetadata">Command metadata.</param>
        internal SALTUltraCommand(CommandMetadata commandMetadata) : base(commandMetadata)
        { }

        /// <summary>
        /// Implicit conversion to command from command metadata.
        /// </summary>
        /// <param name="commandMetadata">Command metadata.</param>
        /// <returns>Connectivity command for SALT Ultra.</returns>
        public static implicit operator SALTUltraCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            // Each conversion builds a new command object, so converting the same metadata twice
            // gives two distinct instances. Since the constructor is internal, this operator is
            // how code outside this assembly turns metadata into a SALT Ultra command.
            return new SALTUltraCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
