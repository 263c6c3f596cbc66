/*
 * Reads the cumulative counters in two chained exchanges. ExecuteAsync writes a start command and
 * passes OnReadyAsync as the reply handler. OnReadyAsync writes a request frame with
 * OnResponseAsync as its handler, and OnResponseAsync sends the stop byte and decodes that reply.
 * The result travels back through the _cumulative field, which ExecuteAsync returns once its
 * awaited call completes. If OnResponseAsync does not run, the field keeps its earlier value,
 * which is null on a new instance.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Utils;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Processors
{
    internal class ReadCumulativeProcessor : LvdauProcessor<object, GenericMachineCumulative, IReadCumulativeListener>
    {
        private GenericMachineCumulative _cumulative;

        public ReadCumulativeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<GenericMachineCumulative> ExecuteAsync(object data)
        {
            var sendData = GenericMachineRequestFactory.BuildStartProcessed(0x01, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);
            return _cumulative;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Frame type 2 with id 1 packs to 0x0820, so the frame sent is 22 00 20 08 00 00 00.
            var sendData = GenericMachineRequestFactory.BuildRequestFrame(0x02, 0x01);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnResponseAsync, this, 3);
            return false;
        }

        private async Task<bool> OnResponseAsync(byte[] data)
        {
            await Transporter.WriteAsync(GenericMachineRequestFactory.BuildStop());
            // Skips the first 3 reply bytes and keeps the next 16. BuildCumulative reads 14 bytes
            // of fields from them and leaves the last 2 for its CRC check. A shorter reply yields
            // fewer bytes.
            var raw = data.Skip(3).Take(16).ToArray();
            _cumulative = GenericMachineDecoder.BuildCumulative(raw);
            return false;
        }
    }
}
