/*
 * Shared base for drive command processors over Bluetooth. Each subclass sends a request through
 * the transporter and passes itself as the dispatcher, so every reply is checked against the
 * expected command before the subclass handler sees it. A reply that fails the check raises error
 * events instead of reaching the handler, and the dispatch returns false.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base
{
    internal abstract class EcmDriveProcessor<TInput, TOutput, TListener> :
        CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, EcmError>, IDataReceivedDispatcher
        where TListener : IEcmDriveProcessorListener
    {
        public EcmDriveProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        public async Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler, byte[] expectedCommand)
        {
            if (EcmDriveDecoder.ValidateResponse(data, expectedCommand, out var error))
            {
                // ToArray gives the handler its own copy of the reply bytes, and the handler's
                // result is returned to the caller.
                return await dataHandler?.Invoke(data.ToArray());
            }

            ThrowErrorEvents(error);

            return false;
        }

        /// <summary>
        /// Cancelling stops listening on the characteristic.
        /// </summary>
        protected override async Task CancelAsync()
        {
            await Transporter.StopListenCharacteristicAsync();
        }
    }
}
