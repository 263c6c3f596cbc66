using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Sets which data the sensor erases on DFU and expects one reply frame.
    /// </summary>
    internal class ConfigureDfuDataEraseProcessor : CoMoProcessor<CoMoDfuDataEraseFlag, bool, IConfigureDfuDataEraseListener>
    {
        public ConfigureDfuDataEraseProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoDfuDataEraseFlag data)
        {
            // The flag's uint value goes through EncodeDataFlag and is written under
            // EraseDataOnDfu with sub-code 0x00.
            var sendData = CoMoRequestFactory.BuildWriteRequest(CoMoEncoder.EncodeDataFlag((uint)data), OperationTypes.EraseDataOnDfu, 0x00);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);
            Listeners.DispatchEvents(p => p.OnDataEraseConfiguredForDfu());
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // A one-frame reply is required: sequence 0 with EOT set. Listening then stops.
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
