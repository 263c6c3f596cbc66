/*
 * Reads the motor's cumulative values through two nested exchanges. A start frame is sent, and its
 * notification triggers OnReadyAsync. OnReadyAsync requests the processed CumulativeRead frame and
 * waits for a second notification. OnResponseAsync sends a stop frame and decodes that
 * notification into _cumulative, which ExecuteAsync returns. The field is never cleared, so a
 * fresh instance returns null when no response arrives.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    class ReadCumulativeProcessor : LvdauProcessor<object, SmartSensorCumulative, IReadCumulativeListener>
    {
        private SmartSensorCumulative _cumulative;

        public ReadCumulativeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<SmartSensorCumulative> ExecuteAsync(object data)
        {
            byte[] sendData = SmartSensorRequestFactory.BuildStartProcessed(Base.Constants.Lvdau.FrameProcessedId.CumulativeRead, 0);
            // This await encloses the inner exchange, because OnReadyAsync itself awaits the
            // second write-and-listen before returning.
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);
            return _cumulative;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            byte[] sendData = SmartSensorRequestFactory.BuildRequestFrame(Base.Constants.Lvdau.FrameType.ProcessedData, Base.Constants.Lvdau.FrameProcessedId.CumulativeRead);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnResponseAsync, this, 3);
            return false;
        }

        private async Task<bool> OnResponseAsync(byte[] data)
        {            
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            // For a 20-byte notification, bytes 3 through 18 are kept. A shorter notification
            // yields fewer than 16 bytes for the decoder.
            byte[] raw = data.Skip(3).Take(16).ToArray();
            _cumulative = SmartSensorMotorDecoder.BuildCumulative(raw);            
            return false;
        }
    }
}
