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
    /// Class that writes file size command.
    /// </summary>
    internal class WriteSizeProcessor : DFUDeviceProcessor<DFUSizeRequest, bool, IDFUDeviceProcessorListener>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WriteSizeProcessor"/> class.
        /// </summary>
        /// <param name="transporter">Bluetooth transporter to be used by the processor for data communications.</param>
        public WriteSizeProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        /// <summary>
        /// Executes the process.
        /// </summary>
        /// <param name="data">File size model.</param>
        /// <returns>Process result.</returns>
        protected override async Task<bool> ExecuteAsync(DFUSizeRequest data)
        {
            // OperationIndex is a uint but only its low byte is sent; for example, 256 becomes 0.
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.ControlPointAddress, DFUDeviceRequestFactory.BuildSizeRequest((byte)data.OperationIndex, data.Size), OnSizeReceivedAsync, this);

            // Returns true whenever the awaited call completes without throwing; the reply carries
            // nothing to decode.
            return true;
        }

        /// <summary>
        /// Handler method of the size write commmand.
        /// </summary>
        /// <param name="command">Command bytes.</param>
        /// <param name="result">Result bytes.</param>
        /// <returns>Process result.</returns>
        private Task<bool> OnSizeReceivedAsync(byte[] command, byte[] result)
        {
            // The size request is answered under the Create opcode, so the check uses
            // OpCodes.Create.
            HandleCommandErrors(command, OpCodes.Create);

            // The size reply has no payload to keep; only the opcode check above applies.
            return Task.FromResult(false);
        }
    }
}
