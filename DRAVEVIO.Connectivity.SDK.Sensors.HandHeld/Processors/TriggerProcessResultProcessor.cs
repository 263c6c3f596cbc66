/*
 * Sends the parameterless ":PR" command to the handheld sensor and awaits one notification. When
 * the reply arrives, it raises OnProcessResultSuccess on IProcessResultListener subscribers. The
 * reply bytes and the request argument are both ignored, so a caller sees only true on completion
 * or an exception from the transporter.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class TriggerProcessResultProcessor : HandHeldProcessor<object, bool, IProcessResultListener>
    {
        public TriggerProcessResultProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object data)
        {
            var sendData = HandHeldRequestFactory.BuildNoParameterCommand(":PR");
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);

            return true;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            Listeners.DispatchEvents(p => p.OnProcessResultSuccess());

            return Task.FromResult(false);
        }
    }
}
