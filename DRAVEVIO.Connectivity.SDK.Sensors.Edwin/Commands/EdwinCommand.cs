/*
 * Edwin-specific command type that ties a listener, an input and an output type to the shared
 * device-command base for EdwinDeviceType; instances are built only from CommandMetadata.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Platform;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands
{
    public class EdwinCommand<TListener, TInput, TOutput> : DeviceCommandBase<EdwinDeviceType, TListener, TInput, TOutput>
        where TListener : IEdwinProcessorListener
    {
        internal EdwinCommand(CommandMetadata commandMetadata)
             : base(commandMetadata)
        { }

        /// <summary>
        /// Lets a CommandMetadata value be used wherever this command type is expected by wrapping
        /// it in a new instance.
        /// </summary>
        public static implicit operator EdwinCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            return new EdwinCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
