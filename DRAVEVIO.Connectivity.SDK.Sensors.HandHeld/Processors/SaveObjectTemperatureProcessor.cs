/*
 * Stores an object temperature on the handheld sensor. ExecuteAsync encodes the float as a hex
 * string, places it in a ":ST" command built without a module field, sends it and awaits one
 * notification. OnReadyAsync then raises OnSaveObjectTemperatureSuccess without inspecting the
 * reply. The method returns true whenever the exchange completes.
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
    internal class SaveObjectTemperatureProcessor : HandHeldProcessor<float, bool, ISaveObjectTemperatureListener>
    {
        public SaveObjectTemperatureProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(float value)
        {
            // The float is turned into hex text here because the request factory builds the
            // command from string parts.
            var temperature = HandHeldEncoder.FloatToHexString(value);

            var sendData = HandHeldRequestFactory.BuildNoModuleCommand(":ST", "01", temperature);

            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this);

            return true;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            Listeners.DispatchEvents(p => p.OnSaveObjectTemperatureSuccess());

            return Task.FromResult(false);
        }
    }
}
