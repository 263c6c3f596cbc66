using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Base
{
    /// <summary>
    /// Base class for processors of DFU service.
    /// </summary>
    /// <typeparam name="TInput">Type of input parameter.</typeparam>
    /// <typeparam name="TOutput">Type of output parameter.</typeparam>
    /// <typeparam name="TListener">Type of listener.</typeparam>
    internal abstract class DFUDeviceProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, DFUError>, IDataReceivedDispatcher
        where TListener : IDFUDeviceProcessorListener
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DFUDeviceProcessor{TInput, TOutput, TListener}"/> class.
        /// </summary>
        /// <param name="transporter">Bluetooth transporter to be used by the processor for data communications.</param>
        protected DFUDeviceProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        /// <summary>
        /// Dispatch data received from the device given its address.
        /// </summary>
        /// <param name="data">Received command.</param>
        /// <param name="dataHandler">Command data handler.</param>
        /// <returns>Process result.</returns>
        public async Task<bool> DispatchDataReceivedAsync(byte[] data, Extensions.OnDataReceivedHandler dataHandler)
        {
            // A response splits into one header byte, two command bytes and the rest as result.
            // Anything shorter than three bytes fails parsing.
            if (ParseReceivedData(data, out var header, out var command, out var result))
            {
                // The header is checked before the handler runs, so a bad header is reported even
                // when the command bytes look valid.
                HandleHeaderErrors(header);

                return await dataHandler?.Invoke(command, result);
            }

            // Null or too-short data is reported as InvalidResponse, and the dispatch returns
            // false.
            ThrowErrorEvents(new DFUError(DFUDeviceErrorType.InvalidResponse, ResponseCodes.Invalid));

            return false;
        }

        /// <summary>
        /// Cancel current process.
        /// </summary>
        protected override async Task CancelAsync()
        {
            Exception exception = null;

            // Every listen address is stopped even when an earlier one throws. Only the last
            // exception caught is rethrown after the loop.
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

            if (exception != null)
                throw exception;
        }

        /// <summary>
        /// Handle command errors.
        /// </summary>
        /// <param name="command">Command bytes.</param>
        /// <param name="expectedOpcode">Expected opcode.</param>
        protected void HandleCommandErrors(byte[] command, OpCodes expectedOpcode)
        {
            // command[0] holds the echoed opcode and command[1] the response code. An opcode
            // mismatch is reported without looking at the response code.
            if (command[0] != (byte)expectedOpcode)
            {
                ThrowErrorEvents(new DFUError(DFUDeviceErrorType.InvalidOpCode, ResponseCodes.Invalid));
            }
            else
            {
                if (command[1] != 0x01)
                {
                    // Any response code other than success (0x01) is handled as an error
                    ThrowErrorEvents(new DFUError(DFUDeviceErrorType.OperationFailed, (ResponseCodes)command[1]));
                }
            }
        }

        /// <summary>
        /// Handle header errors.
        /// </summary>
        /// <param name="header">Header bytes.</param>
        private void HandleHeaderErrors(byte[] header)
        {
            // A response header must be 0x60. Any other value is reported as InvalidResponse.
            if (header[0] != 0x60)
            {
                ThrowErrorEvents(new DFUError(DFUDeviceErrorType.InvalidResponse, ResponseCodes.Invalid));
            }
        }

        /// <summary>
        /// Parse received bytes.
        /// </summary>
        /// <param name="data">Received bytes.</param>
        /// <param name="header">Header part of the bytes.</param>
        /// <param name="command">Command part of the bytes.</param>
        /// <param name="result">Result part of the bytes.</param>
        private bool ParseReceivedData(byte[] data, out byte[] header, out byte[] command, out byte[] result)
        {
            if ((data?.Count() ?? 0) < 3)
            {
                header = null;
                command = null;
                result = null;
                return false;
            }

            // Example: 6 bytes give header data[0], command data[1..2] and result data[3..5].
            // Exactly 3 bytes give an empty result.
            header = data.Take(1).ToArray();
            command = data.Skip(1).Take(2).ToArray();
            result = data.Skip(3).ToArray();

            return true;
        }
    }
}
