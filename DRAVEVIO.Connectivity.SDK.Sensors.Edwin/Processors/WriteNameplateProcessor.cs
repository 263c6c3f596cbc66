/*
 * Encodes a nameplate, writes it to the sensor's nameplate characteristic, and reports success
 * through the write's completion callback, which sets the result and notifies listeners.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class WriteNameplateProcessor : EdwinProcessor<EdwinNameplate, bool, IWriteNameplateListener>
    {
        private bool _result;

        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(EdwinNameplate nameplate)
        {
            var data = EdwinEncoder.EncodeWriteNameplate(nameplate);
            await Transporter.WriteToCharacteristicAsync(Characteristics.Nameplate, data, OnResultReceivedAsync, this);
            // Reads the flag set by OnResultReceivedAsync; it is false only if that callback has
            // not run on this instance.
            return _result;
        }

        private Task<bool> OnResultReceivedAsync()
        {
            // Callback for a completed nameplate write; it marks success before listeners are
            // told.
            _result = true;
            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());

            return Task.FromResult(false);
        }
    }
}
