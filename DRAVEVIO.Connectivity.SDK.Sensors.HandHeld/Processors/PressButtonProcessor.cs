/*
 * Sends the parameterless ":NS" command to the handheld sensor and waits for one notification in
 * reply. When the reply arrives, OnReadyAsync tells listeners through OnNextStateSet without
 * reading the reply bytes.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class PressButtonProcessor : HandHeldProcessor<object, bool, IPressButtonListener>
    {
        public PressButtonProcessor(BluetoothTransporter bluetoothTransporter) : base(bluetoothTransporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object request)
        {
            var sendData = HandHeldRequestFactory.BuildNoParameterCommand(":NS");
            
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);
            // The result is a constant true once the awaited write-and-listen finishes. A failure
            // shows only as an exception from that call, never as false.
            return true;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            Listeners.DispatchEvents(p => p.OnNextStateSet());

            return Task.FromResult(false);
		}
	}
}
