using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors {
    internal class WriteVariableProcessor : HandHeldProcessor<HandHeldWriteVariableRequest, bool, IWriteVariableListener> {
        public WriteVariableProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected async override Task<bool> ExecuteAsync(HandHeldWriteVariableRequest request) {
            byte[] value = HandHeldEncoder.EncodeString(request.Value);
            byte[] sendData = HandHeldRequestFactory.BuildWriteVariableRequest(request.Module.GetValue(), request.Variable.GetValue(), value);

            // Waits for the single reply before ExecuteAsync returns.
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);

            return true;
        }

        /// <summary>
        /// Any reply that reaches this handler counts as success; its content is not inspected
        /// here.
        /// </summary>
        private Task<bool> OnReadyAsync(byte[] data) {
            Listeners.DispatchEvents(p => p.OnVariableWriteSuccess());

            // This false is the callback's result for the dispatcher, not the command result,
            // which ExecuteAsync always sets to true.
            return Task.FromResult(false);
        }
    }
}
