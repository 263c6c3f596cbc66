using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Edwin.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base
{
    /// <summary>
    /// Base for Edwin processors. It turns permission and missing-characteristic conditions from
    /// the transporter into EdwinError events.
    /// </summary>
    internal abstract class EdwinProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, EdwinError>, IDataReceivedDispatcher
        where TListener : IEdwinProcessorListener
    {
        protected EdwinProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        public bool PermissionDenied()
        {
            return HandlePermissionDenied();
        }

        public bool CharacteristicNotFound()
        {
            return HandleCharacteristicNotFound();
        }

        /// <summary>
        /// Overrides may handle the condition differently. The default reports a Permission error
        /// and returns true.
        /// </summary>
        protected virtual bool HandlePermissionDenied()
        {
            ThrowErrorEvents(new EdwinError(EdwinErrorType.Permission));
            return true;
        }

        /// <summary>
        /// The default reports CharacteristicNotFound and returns true.
        /// </summary>
        protected virtual bool HandleCharacteristicNotFound()
        {
            ThrowErrorEvents(new EdwinError(EdwinErrorType.CharacteristicNotFound));
            return true;
        }
    }
}

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    using DRAVEVIO.Connectivity.SDK.Core.Command;

    /// <summary>
    /// A marker interface that fixes the error type of Edwin listeners to EdwinError.
    /// </summary>
    public interface IEdwinProcessorListener : IDeviceCommandListener<EdwinError>
    {
    }
}
