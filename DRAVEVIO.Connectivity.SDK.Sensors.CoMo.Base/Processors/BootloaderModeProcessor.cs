using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Puts the sensor into bootloader mode. The result is only whether the write succeeded.
    /// </summary>
    internal class BootloaderModeProcessor : CoMoProcessor<object, bool, ICoMoProcessorListener>
    {
        public BootloaderModeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object data)
        {
            // the sensor restarts into its DFU bootloader and drops the connection, so no answer is awaited
            var sendData = CoMoRequestFactory.BuildBootLoaderStartRequest();

            // This goes to the DFU bootloader write address, not the operational config address
            // that the other commands use.
            return await Transporter.WriteToCharacteristicAsync(Addresses.DfuBootloaderAddress.WriteAddress, sendData);
        }
    }
}
