/*
 * Sends the fixed ":GR" command, decodes the single reply notification into a HandHeldRFIDInfo and
 * notifies each registered listener. The callback fills _result, which ExecuteAsync returns after
 * the awaited call.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.HandHeld.Processors
{
    internal class GetRFIDInfoProcessor : HandHeldProcessor<object, HandHeldRFIDInfo, IGetRFIDInfoListener>
    {
        private HandHeldRFIDInfo _result;

        public GetRFIDInfoProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<HandHeldRFIDInfo> ExecuteAsync(object data)
        {
            var sendData = HandHeldRequestFactory.BuildNoParameterCommand(":GR");
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);
            return _result;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            // The decoded info is stored before listeners are told of success, so a listener that
            // queries the processor's outcome sees it already filled.
            _result = HandHeldDecoder.DecodeRFIDInfo(data);
            Listeners.DispatchEvents(p => p.OnGetRFIDInfoSuccess());
            return Task.FromResult(false);
        }
    }
}
