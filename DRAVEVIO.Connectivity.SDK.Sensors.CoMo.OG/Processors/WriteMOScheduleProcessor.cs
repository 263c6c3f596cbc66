using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
    /// <summary>
    /// Writes one schedule in a single request.
    /// </summary>
    internal class WriteMOScheduleProcessor : CoMoProcessor<CoMoOGMOSchedule, bool, IWriteMOScheduleListener>
    {
        public WriteMOScheduleProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoOGMOSchedule schedule)
        {
            // The schedule ID goes into the request header and is also the first encoded byte.
            var sendData = CoMoRequestFactory.BuildWriteRequest(CoMoOGEncoder.EncodeMOSchedule(schedule), OperationTypes.MOSchedule, schedule.ScheduleID);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);

            Listeners.DispatchEvents(p => p.OndMOScheduleWriteSuccess(schedule));
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The reply is a single acknowledgement. False ends listening.
            HandleHeaderErrors(header, 0, true);
            return Task.FromResult(false);
        }
    }
}
