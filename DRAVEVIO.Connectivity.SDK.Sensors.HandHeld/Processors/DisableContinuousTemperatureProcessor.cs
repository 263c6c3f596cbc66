/*
 * Sends the fixed ":DT" command to the hand-held device, waits for one reply notification, and
 * then tells each registered listener that continuous temperature was disabled.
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
    internal class DisableContinuousTemperatureProcessor : HandHeldProcessor<object, bool, IDisableContinuousTemperatureListener>
    {
        public DisableContinuousTemperatureProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object data)
        {
            byte[] sendData = HandHeldRequestFactory.BuildNoParameterCommand(":DT");
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);
            // The result is always true once the awaited write-and-listen call completes; the
            // reply itself is not checked.
            return true;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            // Any reply counts as success. False asks for no further notifications.
            Listeners.DispatchEvents(p => p.OnDisableContinuousTemperatureSuccess());
            return Task.FromResult(false);
        }
    }
}
