/*
 * Binds command metadata to the motor device type and a listener type, so the shared
 * device-command logic runs with motor-specific input and output types.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands
{
    public class CoMoMotorCommand<TListener, TInput, TOutput> : DeviceCommandBase<CoMoMotorDeviceType, TListener, TInput, TOutput> where TListener : ICoMoProcessorListener
    {
        internal CoMoMotorCommand(CommandMetadata commandMetadata)
            : base(commandMetadata)
        {
        }

        /// <summary>
        /// Lets a CommandMetadata be cast or assigned directly to this type; each conversion builds
        /// a new command around that metadata.
        /// </summary>
        public static implicit operator CoMoMotorCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            return new CoMoMotorCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
