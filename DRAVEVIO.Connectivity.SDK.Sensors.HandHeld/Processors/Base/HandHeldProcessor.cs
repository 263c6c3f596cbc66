/*
 * Base for Bluetooth handheld command processors, adding a dispatcher that screens each received
 * packet before the subclass's handler sees it. DispatchDataReceivedAsync checks the first three
 * bytes for an error key and, if found, raises a generic HandHeldError event. It then lets a
 * subclass reject packets through HandleInvalidData, and otherwise forwards the packet to the
 * handler. CancelAsync stops listening on the transporter.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Exceptions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base
{
    internal abstract class HandHeldProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, HandHeldError> , IDataReceivedDispatcher where TListener : IHandHeldProcessorListener
    {
        public HandHeldProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        public async Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler)
        {
            // Only the first three bytes are decoded; a packet shorter than three bytes yields a
            // shorter key.
            var responseKey = HandHeldDecoder.DecodeString(data.Take(3).ToArray());

            if (responseKey == ":ER")
            {
                ThrowErrorEvents(new HandHeldError(HandHeldErrorType.Generic));
                return false;
            }
            else if (!HandleInvalidData(data))
            {
                // The handler receives a copy of the packet, and its bool result becomes the
                // dispatcher's result.
                return await dataHandler?.Invoke(data.ToArray());
            }

            return false;
        }

        protected override async Task CancelAsync()
        {
            await Transporter.StopListenCharacteristicAsync(true);
        }

        /// <summary>
        /// By default every packet is accepted. An override returns true to drop a packet, which
        /// makes the dispatcher return false without calling the handler.
        /// </summary>
        protected virtual bool HandleInvalidData(byte[] data)
        {
            return false;
        }
    }
}
