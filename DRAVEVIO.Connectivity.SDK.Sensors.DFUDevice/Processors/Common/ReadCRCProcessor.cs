/*
 * Asks the device for its current offset and CRC and checks both against the values the caller
 * expected. ExecuteAsync stores the request, sends the CRC command to the control point and waits
 * for one notification, which OnCrcResponseAsync handles.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Common
{
    internal class ReadCRCProcessor : DFUDeviceProcessor<DFUCrcRequest, bool, IDFUDeviceProcessorListener>
    {
        /// <summary>
        /// Holds the expected offset and CRC. It is set before the write because the notification
        /// callback reads it.
        /// </summary>
        DFUCrcRequest _request = null;

        public ReadCRCProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<bool> ExecuteAsync(DFUCrcRequest requestData)
        {
            _request = requestData;
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.ControlPointAddress, DFUDeviceRequestFactory.BuildCRCRequest(), OnCrcResponseAsync, this);
            return true;
        }

        // returns if error
        private Task<bool> OnCrcResponseAsync(byte[] command, byte[] result)
        {
            HandleCommandErrors(command, OpCodes.CalculateCRC);
            var res = DFUDeviceDecoder.DecodeCrcResult(result);

            // The offset is checked before the CRC. A mismatch raises an error event instead of
            // changing the return value.
            if (res.Offset != _request.Offset)
            {
                ThrowErrorEvents(new DFUError(DFUDeviceErrorType.InvalidOffset, ResponseCodes.Invalid));
            }

            if (res.Crc != _request.Crc)
            {
                ThrowErrorEvents(new DFUError(DFUDeviceErrorType.CrcMismatch, ResponseCodes.Invalid));
            }

            // Always false, so this callback never flags an error through its return value.
            // Failures go out only as the error events above.
            return Task.FromResult(false);
        }
    }
}
