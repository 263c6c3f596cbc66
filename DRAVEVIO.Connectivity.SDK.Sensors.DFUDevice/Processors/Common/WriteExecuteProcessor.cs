/*
 * Sends the execute command to the control point, waits for a single notification and checks it
 * against the Execute opcode. ExecuteAsync ignores its input object.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Processors.Common
{
    internal class WriteExecuteProcessor : DFUDeviceProcessor<object, bool, IDFUDeviceProcessorListener>
    {

        public WriteExecuteProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<bool> ExecuteAsync(object data)
        {
            // BuildExecuteRequest yields the one-byte 0x04 command.
            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.ControlPointAddress, DFUDeviceRequestFactory.BuildExecuteRequest(), OnExecuteReceivedAsync, this);
            // True is returned once the notification wait completes. Errors surface through the
            // callback, not through this value.
            return true;
        }

        // returns if error
        private Task<bool> OnExecuteReceivedAsync(byte[] command, byte[] result)
        {
            HandleCommandErrors(command, OpCodes.Execute);
            // Always false, so this callback never flags an error through its return value.
            return Task.FromResult(false);
        }
    }
}
