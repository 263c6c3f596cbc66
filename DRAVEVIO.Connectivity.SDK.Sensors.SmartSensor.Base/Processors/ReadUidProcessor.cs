/*
 * Reads the sensor UID as a hex string in two steps: a start command, then on its notification a
 * request frame, whose reply is decoded, followed by a stop and a listener event. _hexUid carries
 * the value from the inner callback back to ExecuteAsync, which returns it once the outer wait
 * finishes; if no reply is decoded, it stays unset.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class ReadUidProcessor : LvdauProcessor<object, string, IReadUidListener>
    {
        private string _hexUid;

        public ReadUidProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<string> ExecuteAsync(object startParameter)
        {
            var sendData = SmartSensorRequestFactory.BuildStartProcessed((byte)10, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);
            return _hexUid;
        }

        /// <summary>
        /// Both callbacks return false, so each listen handles a single notification.
        /// </summary>
        private async Task<bool> OnReadyAsync(byte[] data)
        {
            var sendData = SmartSensorRequestFactory.BuildRequestFrame((byte)2, (byte)10);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnResponseAsync, this, 3);
            return false;
        }

        private async Task<bool> OnResponseAsync(byte[] data)
        {
            // The first three bytes are dropped before decoding. The "X" format gives uppercase
            // hex without padding, so 255 becomes "FF".
            _hexUid = SmartSensorDecoder.DecodeUid(SmartSensorDecoder.DecodeSensorInfo(data.Skip(3).ToArray())).ToString("X");
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            Listeners.DispatchEvents(p => p.OnUidRead(_hexUid));
            return false;
        }
    }
}
