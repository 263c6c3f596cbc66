using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.OG.Processors
{
    /// <summary>
    /// Reads one MO schedule, selected by its ID.
    /// </summary>
    internal class ReadMOScheduleProcessor : CoMoProcessor<byte, CoMoOGMOSchedule, IReadMOScheduleListener>
    {
        private CoMoOGMOSchedule _schedule;

        public ReadMOScheduleProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<CoMoOGMOSchedule> ExecuteAsync(byte scheduleID)
        {
            var sendData = CoMoRequestFactory.BuildReadRequest(OperationTypes.MOSchedule, scheduleID);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);

            Listeners.DispatchEvents(p => p.OndMOScheduleReadSuccess(_schedule));
            return _schedule;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The size is checked before decoding because BuildMOSchedule reads a fixed layout:
            // 1+1+1+1+4+4 = 12 bytes.
            if (payload.Length != OGSensorParameters.MOScheduleSize)
                ThrowErrorEvents(new CoMoError(CoMoErrorType.Param, CoMoErrorCode.InvalidResponseLength));
            else
            {
                HandleHeaderErrors(header, 0, true);
                _schedule = CoMoOGDecoder.BuildMOSchedule(payload);
            }

            return Task.FromResult(false);
        }
    }
}
