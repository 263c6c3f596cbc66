/*
 * Wraps the core device command for the smart sensor base device type and only accepts listeners
 * that implement ISmartSensorProcessorListener.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Commands
{
    public class SmartSensorBaseCommand<TListener, TInput, TOutput>
        : DeviceCommandBase<SmartSensorBaseDeviceType, TListener, TInput, TOutput> where TListener
            : ISmartSensorProcessorListener
    {
        internal SmartSensorBaseCommand(CommandMetadata commandMetadata) : base(commandMetadata)
        {
        }

        /// <summary>
        /// The constructor is internal, so this implicit conversion is how code outside the
        /// assembly turns CommandMetadata into a command, for example by assigning metadata
        /// directly.
        /// </summary>
        public static implicit operator SmartSensorBaseCommand<TListener, TInput, TOutput>(
            CommandMetadata commandMetadata)
        {
            return new SmartSensorBaseCommand<TListener, TInput, TOutput>(commandMetadata);
        }
    }
}
