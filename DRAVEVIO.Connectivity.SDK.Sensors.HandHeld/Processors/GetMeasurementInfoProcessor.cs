/*
 * Reads the information block of the last measurement. It sends a last-measurement request for
 * velocity data at address 0, gathers reply notifications into one buffer until an
 * end-of-transmission frame arrives, and decodes the whole buffer into a
 * HandHeldMeasurementInformation. ExecuteAsync and the reply callback share _collector and
 * _result, so a call must finish before the next one starts on the same instance.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class GetMeasurementInfoProcessor : HandHeldProcessor<object, HandHeldMeasurementInformation, IHandHeldListener>
    {
        private HandHeldMeasurementInformation _result;
        private List<byte> _collector;

        public GetMeasurementInfoProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<HandHeldMeasurementInformation> ExecuteAsync(object _)
        {
            // A fresh buffer for each call keeps bytes from an earlier run out of this decode.
            _collector = new List<byte>();

            var sendData = HandHeldRequestFactory.BuildGetLastMeasurementRequest(HandHeldRawDataType.Velocity, 0);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnReadyAsync, this);
            // This holds whatever the callback decoded. It is still null if no end-of-transmission
            // frame was seen.
            return _result;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            // The chunk is appended before the end check, so the final frame is part of the
            // decoded buffer.
            _collector.AddRange(data);
            if (HandHeldDecoder.IsEot(data))
            {
                _result = HandHeldDecoder.DecodeMeasurementInfo(_collector.ToArray());
                return Task.FromResult(false);
            }
            else
            {
                // True keeps the listener open for the next chunk.
                return Task.FromResult(true);
            }
        }
    }
}
