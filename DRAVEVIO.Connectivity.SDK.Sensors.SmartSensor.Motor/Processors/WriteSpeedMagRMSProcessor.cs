/*
 * Writes a slope and offset pair to the sensor. The request bytes are built, written over
 * Bluetooth, and the code waits for a single notification. OnAckAsync records that the
 * notification arrived, and then listeners are told the outcome and the same flag is returned.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    internal class WriteSpeedMagRMSProcessor : MaintenanceProcessor<SmartSensorSpeedMagRMS, bool, IWriteSpeedMagRMSListener>
    {
        /// <summary>
        /// This is set only by OnAckAsync. It is read after the write-and-listen call completes.
        /// </summary>
        private bool _success = false;

        public WriteSpeedMagRMSProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SmartSensorSpeedMagRMS speedMagRms)
        {
            byte[] sendData = SmartSensorMotorRequestFactory.BuildSpeedMagRMSRequest(speedMagRms);

            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnAckAsync, this, 0);

            // Listeners get the same flag that the method returns.
            Listeners.DispatchEvents(p => p.OnSpeedMagRMSWriteComplete(_success));

            return _success;
        }

        private Task<bool> OnAckAsync(byte[] arg)
        {
            // Any notification counts as success, because its content is not inspected.
            _success = true;
            return Task.FromResult(false);
        }
    }
}
