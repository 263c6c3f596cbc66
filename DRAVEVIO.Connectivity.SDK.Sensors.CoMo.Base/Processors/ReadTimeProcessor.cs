/*
 * Reads the sensor's real-time clock. A read request goes to the device-configuration address, and
 * the single notification reply is decoded into an RTC configuration whose epoch time is returned.
 * The callback stores that value in a field, which ExecuteAsync reads after the transporter call
 * finishes.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using JetBrains.Annotations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    [UsedImplicitly]
    internal class ReadTimeProcessor: CoMoProcessor<object, long, ICoMoProcessorListener>
    {
        private uint _timestamp;

        public ReadTimeProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<long> ExecuteAsync(object data)
        {
            var sendData = CoMoRequestFactory.BuildReadRequest(0x05, 0x00);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.DeviceConfigAddress,sendData, OnDataReceivedAsync, this);

            // The uint is widened to long; if no valid reply was decoded, the previous field value
            // is returned.
            return _timestamp;
        }

        private  Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // A payload that is not exactly 12 bytes is reported as invalid, and the timestamp is
            // left unchanged.
            if (payload.Length != 12)
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.InvalidResponse));
            }
            else
            {
                HandleHeaderErrors(header, 0, true);

                var rtcConfig = CoMoDecoder.BuildRtcConfig(payload);
                _timestamp = rtcConfig.EpochTime;
            }

            // False stops listening after this one notification.
            return Task.FromResult(false);
        }
    }
}
