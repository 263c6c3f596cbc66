/// <summary>
/// The generic class for EcmDrive commands.
/// </summary>

using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Commands
{
    /// <summary>
    /// Every command is fixed to EcmDriveDeviceType. The listener constraint means only EcmDrive
    /// listeners can be attached, never listeners of other sensor families.
    /// </summary>
    public class EcmDriveDeviceCommand<TListener, TInput, TOutput> : DeviceCommandBase<EcmDriveDeviceType, TListener, TInput, TOutput> where TListener : IEcmDriveProcessorListener
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EcmDriveDeviceCommand{TListener,TInput,TOutput}"/> class.
        /// Constructs an EcmDrive command asynchronously using specified command metadata.
        /// </summary>
        /// <param name="commandMetadata">Represents command metadata.</param>
        internal EcmDriveDeviceCommand(CommandMetadata commandMetadata)
            : base(commandMetadata)
        {
        }

        /// <summary>
        /// Implicit conversion operator to create <see cref="EcmDriveDeviceCommand{TListener,TInput,TOutput}"/>.
        /// </summary>
        /// <param name="commandMetadata">Represents a command metadata that is converted to <see cref="EcmDriveDeviceCommand{TListener,TInput,TOutput}"/>.</param>
        /// <returns>An instance of <see cref="EcmDriveDeviceCommand{TListener,TInput,TOutput}"/> converted from <see cref="CommandMetadata"/>.</returns>
        public static implicit operator EcmDriveDeviceCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
        {
            // Lets a CommandMetadata value be returned where a typed EcmDrive command is expected,
            // without calling the internal constructor. Each conversion creates a new instance.
            return new EcmDriveDeviceCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
