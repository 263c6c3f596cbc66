/*
 * Reads the smart sensor's MAC address through a two-step Bluetooth exchange. ExecuteAsync writes
 * a start frame and hands the first notification to OnReadyAsync, which writes a request frame and
 * hands the reply to OnResponseAsync. That handler decodes the MAC into _mac, writes a stop frame
 * and tells listeners, and ExecuteAsync returns _mac once the awaited chain finishes.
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
    // this is used for extracting mac address of smart sensor.
    internal class ReadMacProcessor : LvdauProcessor<object, string, IReadMacListener>
    {
        /// <summary>
        /// Set only by OnResponseAsync; if no reply is handled, ExecuteAsync returns whatever it
        /// held before, which is null on first use.
        /// </summary>
        private string _mac;

        public ReadMacProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        #region command

        protected override async Task<string> ExecuteAsync(object data)
        {
            var sendData = SmartSensorRequestFactory.BuildStartProcessed((byte) 0x06, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);
            return _mac;
        }

        #endregion
        
        private async Task<bool> OnReadyAsync(byte[] data)
        {
            var sendData = SmartSensorRequestFactory.BuildRequestFrame((byte) 0x02, 0x06);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnResponseAsync, this, 3);
            return false;
        }

        private async Task<bool> OnResponseAsync(byte[] data)
        {
            // The first three bytes of the notification are dropped before the sensor info is
            // decoded and the MAC is taken from it.
            _mac = SmartSensorDecoder.DecodeMac(SmartSensorDecoder.DecodeSensorInfo(data.Skip(3).ToArray()));
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            Listeners.DispatchEvents(p => p.OnMacRead(_mac));
            return false;
        }
    }
}
