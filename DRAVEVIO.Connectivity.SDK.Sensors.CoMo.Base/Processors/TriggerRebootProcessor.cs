/*
 * Sends a reboot command to the sensor as one write on the device-configuration address, without
 * listening for any notification in reply.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using JetBrains.Annotations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    [UsedImplicitly]
    internal class TriggerRebootProcessor : CoMoProcessor<object, bool, ICoMoProcessorListener>
    {
        public TriggerRebootProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(object data)
        {
            var sendData = CoMoRequestFactory.BuildWriteRequest(0x0A, 0x00);

            // Only the write itself is awaited; true follows once it completes, with no
            // confirmation read back from the device.
            await Transporter.WriteToCharacteristicAsync(Addresses.DeviceConfigAddress.WriteAddress, sendData);
            
            return true;
        }
    }
}
