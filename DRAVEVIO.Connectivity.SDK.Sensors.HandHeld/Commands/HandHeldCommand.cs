using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensor.HandHeld.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Commands {
    public class HandHeldCommand<TListener, TInput, TOutput> : DeviceCommandBase<HandHeldDeviceType, TListener, TInput, TOutput> where TListener : IHandHeldProcessorListener {

        internal HandHeldCommand(CommandMetadata commandMetadata) : base(commandMetadata) {
        }

        /// <summary>
        /// Lets a CommandMetadata value be returned where a typed command is expected, while the
        /// constructor itself stays internal to this assembly.
        /// </summary>
        public static implicit operator HandHeldCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata) {
            return new HandHeldCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
