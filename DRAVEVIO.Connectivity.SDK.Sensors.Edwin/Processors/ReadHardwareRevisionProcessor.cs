/*
 * Reads the hardware revision characteristic and decodes it in a callback into a field, then
 * reports that value to the registered listeners and returns it. ExecuteAsync relies on the
 * callback having run during the awaited read. If it has not, the field still holds an earlier
 * call's value or null.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadHardwareRevisionProcessor : EdwinProcessor<object, string, IReadHardwareRevisionListener>
    {
        private string _hardwareRevision;

        public ReadHardwareRevisionProcessor(BluetoothTransporter transporter): base(transporter)
        {
        }

        protected override async Task<string> ExecuteAsync(object data)
        {
            await Transporter.ReadFromCharacteristicAsync(Characteristics.HardwareRevision, OnDataReceivedAsync, this);

            Listeners.DispatchEvents(p => p.OnHardwareRevisionRead(_hardwareRevision));

            return _hardwareRevision;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // The decoded value is kept in a field because the callback's return value carries no
            // data back to ExecuteAsync.
            _hardwareRevision = EdwinDecoder.BuildHardwareRevision(data);

            return Task.FromResult(false);
        }
    }
}
