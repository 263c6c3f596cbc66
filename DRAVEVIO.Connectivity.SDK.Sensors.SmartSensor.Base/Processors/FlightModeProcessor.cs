/*
 * Writes the flight-mode request built by SmartSensorRequestFactory, without listening for or
 * reading any reply. ExecuteAsync ignores its argument and returns true once the write completes.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using AsyncOperation = System.Object;
using TResult = System.Boolean;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class FlightModeProcessor : MaintenanceProcessor<AsyncOperation, TResult, ISmartSensorProcessorListener>
    {
        public FlightModeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object data = null)
        {
            var sendData = SmartSensorRequestFactory.BuilFlightModeRequest();
            // No listener event is dispatched here, so callers learn only that the write finished.
            await Transporter.WriteAsync(sendData);
            return true;
        }
    }
}
