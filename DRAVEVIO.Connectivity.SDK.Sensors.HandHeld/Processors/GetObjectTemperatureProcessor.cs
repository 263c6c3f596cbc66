/*
 * Sends the fixed ":GT" command, decodes the single reply notification into an ObjectTemperature
 * and notifies each registered listener. The callback stores the decoded value in _result, and
 * ExecuteAsync returns that field after the awaited call.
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
    internal class GetObjectTemperatureProcessor : HandHeldProcessor<object, ObjectTemperature, IGetObjectTemperatureListener>
    {
        private ObjectTemperature _result;

        public GetObjectTemperatureProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<ObjectTemperature> ExecuteAsync(object data)
        {
            var sendData = HandHeldRequestFactory.BuildNoParameterCommand(":GT");
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);
            return _result;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            // Decoding comes before dispatch, so _result is already set when listeners hear of
            // success.
            _result = HandHeldDecoder.DecodeObjectTemperature(data);
            Listeners.DispatchEvents(p => p.OnGetObjectTemperatureSuccess());
            // False asks for no further notifications after this one reply.
            return Task.FromResult(false);
        }
    }
}
