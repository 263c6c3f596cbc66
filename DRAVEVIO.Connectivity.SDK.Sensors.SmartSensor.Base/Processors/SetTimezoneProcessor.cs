/*
 * Sets the sensor's timezone from an offset in seconds: it builds the request, waits on the
 * transporter for one notification and returns whether OnAckAsync saw it.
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
    internal class SetTimezoneProcessor : MaintenanceProcessor<int, bool, ISetTimezoneListener>
    {
        private bool _success;

        public SetTimezoneProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(int secondsOffset)
        {
            var sendData = SmartSensorRequestFactory.BuildSetTimezone(secondsOffset);

            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnAckAsync, this, 0);

            // This is false unless OnAckAsync ran during the wait.
            return _success;
        }

        private Task<bool> OnAckAsync(byte[] data)
        {
            _success = true;
            // Listeners are told only from inside the callback, so they hear nothing when no
            // notification arrives; the notification's bytes are not checked.
            Listeners.DispatchEvents(p => p.OnTimezoneSet());
            return Task.FromResult(false);
        }
    }
}
