using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Common
{
    /// <summary>
    /// Class that writes selection command.
    /// </summary>
    internal class WriteSelectProcessor : DFUDeviceProcessor<byte, DFUSelectResponse, IDFUDeviceProcessorListener>
    {
        /// <summary>
        /// Result of selection write operation.
        /// </summary>
        private DFUSelectResponse _result;

        /// <summary>
        /// Initializes a new instance of the <see cref="WriteSelectProcessor"/> class.
        /// </summary>
        /// <param name="transporter">Bluetooth transporter to be used by the processor for data communications.</param>
        public WriteSelectProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
            // Null until a select notification is decoded; ExecuteAsync returns this field as is.
            _result = null;
        }

        /// <summary>
        /// Executes the process.
        /// </summary>
        /// <param name="operationIndex">Operation index.</param>
        /// <returns>Process result.</returns>
        protected override async Task<DFUSelectResponse> ExecuteAsync(byte operationIndex)
        {
            // The result is filled in by OnSelectReceivedAsync, so it can only be read after this
            // await completes.
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.ControlPointAddress, DFUDeviceRequestFactory.BuildSelectRequest(operationIndex), OnSelectReceivedAsync, this);

            // Returns null if the handler never ran.
            return _result;
        }

        /// <summary>
        /// Handler method for selection write command.
        /// </summary>
        /// <param name="command">Command bytes.</param>
        /// <param name="result">Result bytes.</param>
        /// <returns>Process result.</returns>
        private Task<bool> OnSelectReceivedAsync(byte[] command, byte[] result)
        {
            // The reply is checked against the Select opcode before its payload is decoded.
            HandleCommandErrors(command, OpCodes.Select);
            // The decoded payload holds MaxSize, Offset and Crc.
            _result = DFUDeviceDecoder.DecodeSelectResult(result);
            return Task.FromResult(false);
        }
    }
}
