/*
 * Sets the drive's real-time clock. ExecuteAsync builds an RTC write request from the
 * TimeWriteRequest and sends it through WriteAndListenSingleNotifyAsync, with this processor as
 * the dispatcher.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors
{
    internal class WriteTimeProcessor : EcmDriveProcessor<TimeWriteRequest, bool, IWriteTimeListener>
    {
        public WriteTimeProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(TimeWriteRequest request)
        {
            var sendData = EcmDriveRequestFactory.BuildRtcWriteRequest(request);
            await Transporter.WriteAndListenSingleNotifyAsync(
                sendData, OnDataReceivedAsync, this, CommandsConstants.RtcOperationCommand);

            // Returns true once the send call completes, whatever the reply contained.
            return true;
        }

        private async Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // Listeners are told of the write without the reply bytes being inspected.
            Listeners.DispatchEvents(p => p.OnTimeWrite());

            return await Task.FromResult(false);
        }
    }
}
