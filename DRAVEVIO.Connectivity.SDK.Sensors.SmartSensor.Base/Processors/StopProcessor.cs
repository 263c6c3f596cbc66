/*
 * Sends the sensor's stop request and reports success as soon as the write finishes, without
 * waiting for any reply.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class StopProcessor : LvdauProcessor<object, bool, ISmartSensorProcessorListener>
    {
        public StopProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// The argument is ignored, and the method returns true whenever the write completes
        /// without throwing, so the result does not show whether the sensor stopped.
        /// </summary>
        protected override async Task<bool> ExecuteAsync(object data)
        {
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            return true;
        }
    }
}
