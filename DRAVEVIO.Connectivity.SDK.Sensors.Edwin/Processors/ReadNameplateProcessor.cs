/*
 * Reads the nameplate characteristic over Bluetooth, decodes the received bytes with EdwinDecoder,
 * notifies listeners and returns the result. The decoded value travels from the receive callback
 * to ExecuteAsync through the _nameplate field.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadNameplateProcessor : EdwinProcessor<object, EdwinNameplate, IReadNameplateListener>
    {
        /// <summary>
        /// Kept across calls, so if no data callback fires during a read, listeners and the caller
        /// get null or the nameplate from an earlier read.
        /// </summary>
        private EdwinNameplate _nameplate;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<EdwinNameplate> ExecuteAsync(object data)
        {
            await Transporter.ReadFromCharacteristicAsync(Characteristics.Nameplate, OnDataReceivedAsync, this);

            Listeners.DispatchEvents(p => p.OnNameplateRead(_nameplate));

            return _nameplate;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            _nameplate = EdwinDecoder.BuildNameplate(data);

            return Task.FromResult(false);
        }
    }
}
