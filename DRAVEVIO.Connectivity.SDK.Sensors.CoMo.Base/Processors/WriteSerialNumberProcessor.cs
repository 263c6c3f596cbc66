using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Writes the serial number string to the device config address.
    /// </summary>
    internal class WriteSerialNumberProcessor : CoMoProcessor<string, bool, ICoMoProcessorListener>
    {
        public WriteSerialNumberProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(string data)
        {
            // The string is converted to a byte field sized by SensorParameters.BLENameSize5_0_4,
            // so the sensor always receives a field of that size from StringUtils.
            var sendData = CoMoRequestFactory.BuildWriteRequest(StringUtils.StringToBytes(data, SensorParameters.BLENameSize5_0_4), OperationTypes.SerialNumber, 0x00);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);

            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            HandleHeaderErrors(header, 0, true);
            // False stops listening after the single acknowledgement.
            return Task.FromResult(false);
        }
    }
}
