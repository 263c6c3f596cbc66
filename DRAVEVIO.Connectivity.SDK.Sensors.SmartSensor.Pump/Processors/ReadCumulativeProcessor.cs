/*
 * Reads the pump's cumulative counters over Bluetooth in a chained exchange: a start frame opens
 * the read domain, its notification triggers a request frame, and the response triggers a stop
 * frame plus decoding. The decoded result lives in _cumulative, which the callbacks set and
 * ExecuteAsync then dispatches to listeners and returns. A device error with code 308 is answered
 * with an empty PumpSensorCumulative.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    internal class ReadCumulativeProcessor : LvdauProcessor<object, PumpSensorCumulative, IReadCumulativeListener>
    {
        /// <summary>
        /// ExecuteAsync notifies listeners only when this is non-null but returns it either way, so
        /// the result may be null.
        /// </summary>
        private PumpSensorCumulative _cumulative;

        public ReadCumulativeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<PumpSensorCumulative> ExecuteAsync(object data)
        {
            // Request access to the read domain.
            var sendData = SmartSensorRequestFactory.BuildStartProcessed(0x01, 0x00);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);

            if (_cumulative != null)
            {
                Listeners.DispatchEvents(p => p.OnCumulativeRead(_cumulative));
            }

            return _cumulative;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Request cumulative data
            var sendData = SmartSensorRequestFactory.BuildRequestFrame(0x02, 0x01);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnResponseAsync, this, 3);
            return false;
        }

        private async Task<bool> OnResponseAsync(byte[] data)
        {
            // Acknowledge receipt of cumulative data
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            // Bytes 3 to 8 of the response hold two UInt16 counters and their CRC, the six bytes
            // BuildCumulative reads.
            var raw = data.Skip(3).Take(6).ToArray();
            _cumulative = PumpSensorDecoder.BuildCumulative(raw);
            return false;
        }

        protected override bool HandleCommandError(CommandError commandError, byte[] data)
        {
            // Code 308 yields a default-valued result so listeners still receive a reading; every
            // other code is left unhandled by returning false.
            if (commandError.Code == 308)
            {
                _cumulative = new PumpSensorCumulative();
                return true;
            }
            return false;
        }

    }
}
