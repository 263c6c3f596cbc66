/*
 * Sets the device's real-time clock. ExecuteAsync encodes the given DateTime, wraps it in a
 * write-RTC request and writes it through the transporter. OnReadyAsync is the notification
 * handler and this processor the dispatcher. OnReadyAsync turns the reply into a success event for
 * listeners.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class WriteRTCProcessor : HandHeldProcessor<DateTime, bool, IWriteRTCListener>
    {
        public WriteRTCProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(DateTime time)
        {
            var rtc = HandHeldEncoder.EncodeRtc(time);
            var sendData = HandHeldRequestFactory.BuildWriteRTCRequest(rtc);

            // Passing this routes the reply through DispatchDataReceivedAsync, so a reply with the
            // error key raises an error event instead of reaching OnReadyAsync.
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);

            return true;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            Listeners.DispatchEvents(p => p.OnWriteRTCSuccess());
            // Any reply that passes the dispatcher counts as success, since the packet content is
            // not inspected. The false result is returned through the dispatcher.
            return Task.FromResult(false);
        }
    }
}
