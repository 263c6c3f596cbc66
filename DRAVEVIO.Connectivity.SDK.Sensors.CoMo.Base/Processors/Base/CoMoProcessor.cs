/*
 * Base for sensor command processors that talk over a Bluetooth transporter. Incoming
 * notifications pass through DispatchDataReceivedAsync, which splits each one into a two-byte
 * header and a payload. It turns error headers into CoMoError events unless a subclass handles the
 * code, and hands other data to the supplied handler. Subclasses call HandleHeaderErrors to check
 * the sequence number and last-chunk flag, and cancellation stops listening on every address. Only
 * a Busy error code makes a command eligible for retry.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base
{
    internal abstract class CoMoProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, CoMoError>, IDataReceivedDispatcher 
        where TListener : ICoMoProcessorListener
    {
        public CoMoProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <inheritdoc cref="IDataReceivedDispatcher.DispatchDataReceivedAsync"/>
        public async Task<bool> DispatchDataReceivedAsync(byte[] data, Extensions.OnDataReceivedHandler dataHandler)
        {
            // Data shorter than two bytes falls through to the InvalidResponse error below.
            if (ParseReceivedData(data, out byte[] header, out byte[] payload))
            {
                if(CoMoDecoder.IsError(header))
                {
                    // On an error header, the first payload byte is read as the error code.
                    var errorCode = (CoMoErrorCode)payload[0];
                    // Subclasses return true from HandleResponseError to suppress the
                    // ResponseError event; this method returns false either way.
                    if(!HandleResponseError(errorCode))
                        ThrowErrorEvents(new CoMoError(CoMoErrorType.ResponseError, errorCode));
                    return false;
                }
                else
                {
                    // Non-error data goes to the caller's handler, whose result becomes this
                    // method's result.
                    return await dataHandler?.Invoke(header, payload);
                }
            }

            ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidResponse));
            return false;
        }

        /// <summary>
        /// Handles response header errors.
        /// </summary>
        /// <param name="header">Response header. Length is 2.</param>
        /// <param name="sequenceNumber">Underlying processor's sequence number.</param>
        /// <param name="isComplete">Indicates if the received data is the last item of chunked message.</param>
        protected void HandleHeaderErrors(byte[] header, int sequenceNumber, bool? isComplete = null)
        {
            // Passing null for isComplete skips the chunk check. The sequence check runs
            // regardless, so one packet can raise both errors.
            if (isComplete != null && CoMoDecoder.IsEot(header) != isComplete)
                ThrowErrorEvents(new CoMoError(CoMoErrorType.PacketSizeConflict));
            if (CoMoDecoder.GetSequenceNumber(header) != sequenceNumber)
                 ThrowErrorEvents(new CoMoError(CoMoErrorType.SequenceMismatch));
        }

        /// <summary>
        /// Stops listen service.
        /// </summary>
        protected override async Task CancelAsync()
        {
            Exception exception = null;
            // Each address is attempted even if an earlier one fails; only the last exception is
            // rethrown after the loop.
            foreach (var listenAddress in Addresses.ListenAddresses)
            {
                try
                {
                    await Transporter.StopListenCharacteristicAsync(listenAddress, false);
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
            }
            if(exception != null) throw exception;
        }

        // Header format - 2 bytes; 3rd and onwards - payload, optional.
        private bool ParseReceivedData(byte[] data, out byte[] header, out byte[] payload)
        {
            // Null counts as length zero. For 5 bytes the header is bytes 0–1 and the payload is
            // bytes 2–4; exactly 2 bytes gives an empty payload.
            if ((data?.Count() ?? 0) < 2)
            {
                header = null;
                payload = null;
                return false;
            }

            header = data.Take(2).ToArray();
            payload = data.Skip(2).ToArray();
            return true;
        }

        /// <summary>
        /// By default every error code is unhandled, so each one raises a ResponseError event.
        /// </summary>
        protected virtual bool HandleResponseError(CoMoErrorCode errorCode)
        {
            return false;
        }

        /// <summary>
        /// Handles exceptions for determining whether or not to retry.
        /// </summary>
        /// <param name="exception">The recent exception.</param>
        /// <returns>True to try again, false otherwise.</returns>
        protected override bool HandleExceptionToRetry(Exception exception)
        {
            // Retries only when a sensor error exception wraps a CoMoError with the Busy code; any
            // other exception or code stops retrying.
            if (exception is SensorErrorException sensorErrorException && sensorErrorException.Error is CoMoError error)
            {
                return error.CommandErrorCode == CoMoErrorCode.Busy;
            }
            
            return false;
        }
    }
}
