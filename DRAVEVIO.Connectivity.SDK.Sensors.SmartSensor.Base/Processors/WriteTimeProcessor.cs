/*
 * Sets the sensor clock. A millisecond timestamp is cut to whole seconds and sent in a start
 * request; the reply triggers a stop request, marks success and notifies listeners. ExecuteAsync
 * returns the flag that the callback set.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class WriteTimeProcessor : LvdauProcessor<long, bool, IWriteTimeListener>
    {
        private bool _success;

        public WriteTimeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(long timestampInMillis)
        {
            // Integer division drops the milliseconds; for example, 1234567890999 ms becomes
            // 1234567890 s.
            int rtc = (int)(timestampInMillis / 1000);
            var sendData = SmartSensorRequestFactory.BuildStartProcessed(3, rtc);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);
            // Stays false unless OnReadyAsync ran for a reply to the start request.
            return _success;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            _success = true;
            Listeners.DispatchEvents(p => p.OnTimeWriteSuccess());
            return false;
        }
    }
}
