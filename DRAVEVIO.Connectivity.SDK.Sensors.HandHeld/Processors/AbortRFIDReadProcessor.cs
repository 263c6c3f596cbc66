/*
 * Sends the fixed ":AR" command to the hand-held device over the Bluetooth transporter, waits for
 * one reply notification, and then tells each registered abort listener that the command
 * succeeded.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class AbortRFIDReadProcessor : HandHeldProcessor<object, bool, IAbortRFIDReadListener>
    {
        public AbortRFIDReadProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object data)
        {
            byte[] sendData = HandHeldRequestFactory.BuildNoParameterCommand(":AR");
            // ExecuteAsync returns true without looking at the reply bytes.
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);
            return true;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            Listeners.DispatchEvents(p => p.OnAbortRFIDReadSuccess());
            // Any reply counts as success. Returning false means no further notification is
            // wanted, the opposite of the collecting processors, which return true while more data
            // is due.
            return Task.FromResult(false);
        }
    }
}
