/*
 * Sends a parameterless ":OF" command over Bluetooth, waits for one notification, and then tells
 * listeners the device has turned off.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class TurnOffProcessor : HandHeldProcessor<object, bool, ITurnOffListener>
    {
        public TurnOffProcessor(BluetoothTransporter bluetoothTransporter) : base(bluetoothTransporter)
        {
            // The transporter is set to keep listening so the notification that answers the
            // command can still be received.
            Transporter.KeepListening = true;

        }

        protected override async Task<bool> ExecuteAsync(object request)
        {
            var sendData = HandHeldRequestFactory.BuildNoParameterCommand(":OF");

            // The single notification received after the write is handed to OnTurnedOffAsync. True
            // is returned only after this await finishes.
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnTurnedOffAsync, this);

            return true;
        }

        /// <summary>
        /// Runs for the notification: it notifies listeners and completes synchronously with false.
        /// </summary>
        private Task<bool> OnTurnedOffAsync(byte[] data)
        {
            Listeners.DispatchEvents(p => p.OnDeviceTurnedOff());

            return Task.FromResult(false);
        }
    }

}
