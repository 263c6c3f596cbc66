using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartHMI.Processors.Base
{
    /// <inheritdoc />
    internal abstract class SmartHMIProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, SmartHMIError>
        where TListener : ISmartHMIProcessorListener
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartHMIProcessor{TInput, TOutput, TListener}" /> class.
        /// </summary>
        protected SmartHMIProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }
    }
}
