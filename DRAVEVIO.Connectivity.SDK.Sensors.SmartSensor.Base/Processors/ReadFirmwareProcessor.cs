/*
 * Reads the firmware version string. A processed start frame opens the exchange, the ready
 * notification triggers one request, and its response is decoded, followed by a stop frame and a
 * listener event. ExecuteAsync returns the field set in OnResponseAsync, which
 * ReadConfigProcessorBase treats as missing firmware when it is null.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    class ReadFirmwareProcessor : LvdauProcessor<object, string, IReadFirmwareListener>
    {
        /// <summary>
        /// Set only in OnResponseAsync; if no response arrives, ExecuteAsync returns whatever the
        /// field held before.
        /// </summary>
        private string _firmware;

        // Constructor
        public ReadFirmwareProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {}

        // Handle for target-case processor's execution logic. This method is invokedwhen user called "Execute" or
        // "ExecuteAsync" function.
        protected override async Task<string> ExecuteAsync(object data)
        {
            byte[] sendData = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.FirmwareRead, 0x0000);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);

            return _firmware;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Send request. Return packet are handled but OnResponseAsync
            byte[] sendData = SmartSensorRequestFactory.BuildRequestFrame(0x02, FrameProcessedId.FirmwareRead);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnResponseAsync, this, 3);

            return false;
        }

        private async Task<bool> OnResponseAsync(byte[] data)
        {
            // The first three bytes are skipped, the rest is decoded as sensor info, and the
            // firmware string is taken from that.
            _firmware = SmartSensorDecoder.DecodeFirmware(
                    SmartSensorDecoder.DecodeSensorInfo(data.Skip(3).ToArray())
                );

            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            // Listeners get the same value that ExecuteAsync returns.
            Listeners.DispatchEvents(p => p.OnFirmwareRead(_firmware));
            return false;
        }
    }
}
