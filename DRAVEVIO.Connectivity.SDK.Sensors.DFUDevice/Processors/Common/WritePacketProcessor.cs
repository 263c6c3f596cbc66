using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Common
{
    /// <summary>
    /// Processor for writing firmware file to the device.
    /// </summary>
    internal class WritePacketProcessor : DFUDeviceProcessor<DFUPacketModel, bool, IDFUDeviceProcessorListener>
    {
        /// <summary>
        /// Writer for packets.
        /// </summary>
        private DFUWriter _writer = null;

        /// <summary>
        /// Data to be written.
        /// </summary>
        private DFUPacketModel _packet = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="WritePacketProcessor"/> class.
        /// </summary>
        /// <param name="transporter">Bluetooth transporter to be used by the processor for data communications.</param>
        public WritePacketProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        /// <summary>
        /// Executes the process.
        /// </summary>
        /// <param name="data">Firmware bytes.</param>
        /// <returns>Process result.</returns>
        protected override async Task<bool> ExecuteAsync(DFUPacketModel data)
        {
            // A new writer is built on every call and sized from the current connection MTU, so no
            // state from an earlier packet is reused.
            _writer = new DFUWriter(data.Data, Transporter.ConnectionMTU);
            // Kept so the CRC handler can compare the device reply against this packet's
            // ExpectedCrc and EndOffset.
            _packet = data;

            while (!_writer.IsComplete())
            {
                // Chunks go to the packet characteristic, not the control point, and are not
                // checked here.
                await Transporter.WriteToCharacteristicAsync(Addresses.PacketAdress.WriteAddress, _writer.GetNextTxBytes());

                // This delay is added to avoid going out of memory in iOS during buffered packet transfer
                // Without it the memory utilization jumps to 100% and iOS kills the process
                if (Core.ConnectivityCoreSdk.PlatformServices.Platform == Core.Contracts.PlatformType.iOS)
                    await Task.Delay(20);
            }

            // True means every chunk was written, not that the device verified the data.
            return true;
        }

        /// <summary>
        /// Calculates expected crc of packet.
        /// </summary>
        /// <param name="command">Command bytes.</param>
        /// <param name="result">Result bytes.</param>
        /// <returns>Process result.</returns>
        private Task<bool> OnPacketResponseReceivedAsync(byte[] command, byte[] result)
        {
            HandleCommandErrors(command, OpCodes.CalculateCRC);

            var decodedResult = DFUDeviceDecoder.DecodeCrcResult(result);

            // On a CRC mismatch an error event is raised and the result is false.
            if (decodedResult.Crc != _packet.ExpectedCrc)
            {
                ThrowErrorEvents(new DFUError(DFUDeviceErrorType.CrcMismatch, ResponseCodes.Invalid));
                return Task.FromResult(false);
            }

            // True only when the CRC matches and the device offset equals EndOffset; a shorter
            // offset gives false.
            if (decodedResult.Offset == _packet.EndOffset)
            {
                return Task.FromResult(true);
            }
            
            return Task.FromResult(false);
        }
    }
}
