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
    /// Sets the sensor clock from Unix time in milliseconds.
    /// </summary>
    internal class WriteTimeProcessor : CoMoProcessor<long, bool, IWriteTimeListener>
    {
        public WriteTimeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(long data)
        {
            // Milliseconds are split into whole seconds and the remainder in microseconds. For
            // example, 1700000000123 gives EpochTime 1700000000 and MicroSeconds 123000. The uint
            // cast drops anything beyond 32 bits of seconds.
            var sendData = CoMoRequestFactory.BuildWriteRequest(CoMoEncoder.EncodeRtcConfig(new ComoRtcConfig { EpochTime = (uint)(data / 1000), MicroSeconds = (uint)(data % 1000 * 1000) }), OperationTypes.RtcType, 0x00);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress, sendData, OnDataReceivedAsync, this);
            // Dispatched only after the acknowledgement has been handled.
            Listeners.DispatchEvents(p => p.OnTimeWriteSuccess());
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
