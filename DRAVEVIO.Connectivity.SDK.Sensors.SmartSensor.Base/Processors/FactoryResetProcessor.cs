/*
 * Sends a factory reset request tied to the sensor's UID. ExecuteAsync first runs an inner
 * ReadUidProcessor on the same transporter, with this processor registered as its listener. It
 * then turns the UID text into a checksum and writes the reset request built from it. Errors and
 * failures reported by the UID read are forwarded as this processor's own error and fail events.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using AsyncOperation = System.Object;
using TResult = System.Boolean;


namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class FactoryResetProcessor : MaintenanceProcessor<AsyncOperation, TResult, IFactoryResetListener>,
        IReadUidListener
    {
        private readonly ReadUidProcessor _readUidProcessor;

        public FactoryResetProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readUidProcessor = new ReadUidProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(object data)
        {
            _readUidProcessor.RegisterListener(this);
            var uid = await _readUidProcessor.ExecuteCommandAsync();

            // A null or empty UID skips the reset and dispatches no success event, yet
            // ExecuteAsync still returns true.
            if (!string.IsNullOrEmpty(uid))
            {
                // The UID is parsed as hexadecimal into a 64-bit value whose BitConverter bytes,
                // in machine byte order, are checksummed; e.g. "1A" becomes 26.
                var crc = SensorUtils.ComputeChecksum(BitConverter.GetBytes(Convert.ToInt64(uid, 16)));
                var sendData = SmartSensorRequestFactory.BuildFactoryRequest(crc);
                await Transporter.WriteAsync(sendData);
                Listeners.DispatchEvents(p => p.OnFactoryResetSuccess());
            }

            return true;
        }

        public void OnError(CommandError error)
        {
            ThrowErrorEvents(error);
        }

        public void OnFail(Exception exception)
        {
            ThrowFailEvents(exception);
        }

        /// <summary>
        /// The UID is taken from the return value of ExecuteCommandAsync, so this callback has
        /// nothing to do.
        /// </summary>
        public void OnUidRead(string uid)
        {
        }
    }
}
