/*
 * Reads the device's real-time clock. ExecuteAsync sends the no-parameter ":GC" command, the
 * notification callback decodes the reply and parses it into _timestamp, and ExecuteAsync then
 * returns that field.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class ReadRTCProcessor
        : HandHeldProcessor<object, DateTime, IReadRTCListener>
    {
        private DateTime _timestamp;

        public ReadRTCProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<DateTime> ExecuteAsync(object data)
        {
            var sendData = HandHeldRequestFactory.BuildNoParameterCommand(":GC");
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);
            return _timestamp;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            var message = HandHeldDecoder.DecodeRTC(data);
            // The decoded reply must match yyyyMMddHHmmss exactly (14 digits) under the invariant
            // culture, or ParseExact throws FormatException; the parsed value has Kind
            // Unspecified, with no time zone attached.
            _timestamp = DateTime.ParseExact(message, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
            return Task.FromResult(false);
        }
    }
}
