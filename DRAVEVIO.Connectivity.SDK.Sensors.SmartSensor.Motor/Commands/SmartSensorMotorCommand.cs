using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Commands
{
    /// <summary>
    /// Defines a smart sensor command.
    /// </summary>
    /// <typeparam name="TListener">Listener type.</typeparam>
    /// <typeparam name="TInput">Type of input.</typeparam>
    /// <typeparam name="TOutput">Type of output.</typeparam>
    public class SmartSensorCommand<TListener, TInput, TOutput>
        : DeviceCommandBase<SmartSensorDeviceType, TListener, TInput, TOutput> where TListener : ISmartSensorProcessorListener
    {
        /// <summary>
        /// Internal, so commands of this type are made only inside this assembly or through the
        /// implicit conversion from CommandMetadata below.
        /// </summary>
        internal SmartSensorCommand(CommandMetadata commandMetadata) : base(commandMetadata)
        {
        }

        #region public methods

        /// <summary>
        /// Operator overriding into <see cref="SmartSensorCommand{TListener, TInput, TOutput}"/>.
        /// </summary>
        /// <param name="commandMetadata">Command metadata.</param>
        public static implicit operator SmartSensorCommand<TListener, TInput, TOutput>(
            CommandMetadata commandMetadata)
        {
            // Lets a CommandMetadata value be assigned wherever this command type is expected.
            // Each conversion builds a new command instance.
            return new SmartSensorCommand<TListener, TInput, TOutput>(commandMetadata);
        }

        #endregion
    }
}
