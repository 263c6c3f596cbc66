using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Processors
{
    /// <summary>
    /// Reads all trend records after the given timestamp and reports them through start, progress
    /// and end events.
    /// </summary>
    internal class ReadTrendProcessor : CoMoProcessor<CoMoReadTrendRequest, List<CoMoPumpTrendData>, IReadTrendListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private List<byte> _data;
        private int _sequenceNumber;

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<List<CoMoPumpTrendData>> ExecuteAsync(CoMoReadTrendRequest request)
        {
            var firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            if (string.IsNullOrEmpty(firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            _data = new List<byte>();
            _sequenceNumber = 0;
            // The sensor request takes the timestamp as an unsigned 32-bit value.
            var sendData = CoMoRequestFactory.BuildReadTrendDataRequest((uint)request.LastMeasurementTimestamp);

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TrendAddress, sendData, OnDataReceivedAsync, this);

            // The concatenated bytes are split into fixed-size records for this firmware version.
            var trends = CoMoPumpDecoder.BuildMeasurements(_data.ToArray(), firmwareVersion);
            Listeners.DispatchEvents(p => p.OnTrendStart(trends.Count));
            // Progress is reported only after the whole transfer has been decoded. It counts
            // decoded records from 1 to Count, not bytes received.
            for (var i = 0; i < trends.Count; i++)
            {
                // This is a per-iteration copy, so each dispatched lambda sees its own index
                // rather than the shared loop variable.
                var current = i + 1;
                Listeners.DispatchEvents(p => p.OnTrendProgress(current, trends.Count));
            }
            Listeners.DispatchEvents(p => p.OnTrendEnd(trends));

            return trends;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // Sequence numbers start at 0 and must increase by one per notification.
            HandleHeaderErrors(header, _sequenceNumber);
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            _data.AddRange(payload);

            // Listening stops at the end-of-transmission header.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
