/*
 * Sends a speed-sync request built from a SmartSensorSpeedSync value and waits on the transporter
 * for one notification. It then tells listeners and returns whether that notification arrived,
 * which OnAckAsync records in a field.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class SetSpeedSyncProcessor : MaintenanceProcessor<SmartSensorSpeedSync, bool, ISetSpeedSyncListener>
    {
        private bool _success;

        public SetSpeedSyncProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SmartSensorSpeedSync syncCommand)
        {
            var sendData = SmartSensorRequestFactory.BuildSpeedSyncRequest(syncCommand);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnAckAsync, this, 0);

            // This runs after the wait whether or not an acknowledgement came, so listeners hear
            // of completion even when the result is false.
            Listeners.DispatchEvents(p => p.OnSetStartSyncComplete());

            return _success;
        }

        private async Task<bool> OnAckAsync(byte[] data)
        {
            // Any notification counts as an acknowledgement; its bytes are not inspected.
            _success = true;
            return await Task.FromResult(false);
        }
    }
}
