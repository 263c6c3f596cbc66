using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Processors.Base
{
    /// <summary>
    /// Shared base that ties ambient processors to Bluetooth transport and the generic
    /// CommandErrorBase error type.
    /// </summary>
    internal abstract class AmbientSensorProcessor<TInput, TOutput, TListener>
       : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, Core.Command.CommandErrorBase>
        where TListener : Listeners.IAmbientSensorProcessorListener
    {
        /// <summary>
        /// The transporter is passed to the base unchanged.
        /// </summary>
        public AmbientSensorProcessor(BluetoothTransporter transporter) : base(transporter)
        {

        }
    }
}
