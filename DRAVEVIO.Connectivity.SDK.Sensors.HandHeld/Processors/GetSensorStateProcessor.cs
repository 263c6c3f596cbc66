/*
 * Asks the handheld sensor for its state with the parameterless ":GS" command, decodes the single
 * reply into a HandHeldSensorState and returns it. ExecuteAsync sends the command and awaits the
 * transporter, and OnReadyAsync decodes the reply and notifies listeners. The _result field
 * carries the decoded value from the callback back to ExecuteAsync.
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
    internal class GetSensorStateProcessor : HandHeldProcessor<object, HandHeldSensorState, IGetSensorStateListener>
    {       
        private HandHeldSensorState _result;

        public GetSensorStateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<HandHeldSensorState> ExecuteAsync(object request)
        {
            var sendData = HandHeldRequestFactory.BuildNoParameterCommand(":GS");

            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);

            // Returns whatever OnReadyAsync stored. The OnGetSensorStateSuccess event carries no
            // state, so callers get the decoded state only from this return value.
            return _result;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            _result = HandHeldDecoder.DecodeState(data);

            Listeners.DispatchEvents(p => p.OnGetSensorStateSuccess());

            return Task.FromResult(false);
		}
	}
}
