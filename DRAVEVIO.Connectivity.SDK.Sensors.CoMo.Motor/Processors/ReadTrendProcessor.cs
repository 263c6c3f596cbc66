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
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Processors
{
    /// <summary>
    /// Reads every trend record after the given timestamp, then reports start, one progress event
    /// per record, and end to listeners.
    /// </summary>
    internal class ReadTrendProcessor : CoMoProcessor<CoMoReadTrendRequest, List<CoMoMotorTrendData>, IReadTrendListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private List<byte> _data;
        private int _sequenceNumber;

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<List<CoMoMotorTrendData>> ExecuteAsync(CoMoReadTrendRequest request)
        {
            var firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            if (string.IsNullOrEmpty(firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            _data = new List<byte>();
            _sequenceNumber = 0;
            // ReadMeasurementsProcessor fills this timestamp from LastMeasurementUnixTimeSeconds,
            // so it is in seconds.
            var sendData = CoMoRequestFactory.BuildReadTrendDataRequest((uint)request.LastMeasurementTimestamp);

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TrendAddress, sendData, OnDataReceivedAsync, this);

            var trends = CoMoMotorDecoder.BuildMeasurements(_data.ToArray(), firmwareVersion);
            Listeners.DispatchEvents(p => p.OnTrendStart(trends.Count));
            // Progress is emitted only after all data is received and decoded, so it counts
            // decoded records, not transfer. Zero records give start(0), no progress and end.
            for (var i = 0; i < trends.Count; i++)
            {
                // Copied per iteration so each lambda gets its own 1-based value rather than the
                // loop variable.
                var current = i + 1;
                Listeners.DispatchEvents(p => p.OnTrendProgress(current, trends.Count));
            }
            Listeners.DispatchEvents(p => p.OnTrendEnd(trends));

            return trends;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            HandleHeaderErrors(header, _sequenceNumber);
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            _data.AddRange(payload);

            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
