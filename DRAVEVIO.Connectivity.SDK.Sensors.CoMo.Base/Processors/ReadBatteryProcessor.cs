using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadBatteryProcessor : CoMoProcessor<object, float, IReadBatteryListener>
    {
        /// <summary>
        /// Set by the notification handler and read only after the exchange has completed.
        /// </summary>
        private float _batteryVoltage;

        public ReadBatteryProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<float> ExecuteAsync(object data)
        {
            var sendData = CoMoRequestFactory.BuildReadRequest(OperationTypes.BatteryType, 0x00);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);

            Listeners.DispatchEvents(p => p.OnBatteryRead(_batteryVoltage));
            return _batteryVoltage;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            HandleHeaderErrors(header, 0, true);
            // The voltage is decoded from the single reply's payload.
            _batteryVoltage = CoMoDecoder.BuildBatteryVoltage(payload);
            return Task.FromResult(false);
        }
    }
}
