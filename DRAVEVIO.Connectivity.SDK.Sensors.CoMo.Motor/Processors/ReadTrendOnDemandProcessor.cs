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
    /// Reads one trend on demand. Decoding needs the firmware version, so it is read from the
    /// sensor when the caller passes none.
    /// </summary>
    internal class ReadTrendOnDemandProcessor : CoMoProcessor<string, CoMoMotorTrendData, IReadTrendOnDemandListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private List<byte> _data;
        private int _sequenceNumber;

        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<CoMoMotorTrendData> ExecuteAsync(string firmwareVersion)
        {
            // Only null triggers a firmware read. An empty string is passed straight to the error
            // below.
            firmwareVersion = firmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            if (string.IsNullOrEmpty(firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            _data = new List<byte>();
            _sequenceNumber = 0;
            var sendData = CoMoRequestFactory.BuildTrendOnDemandRequest();

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TrendAddress, sendData, OnDataReceivedAsync, this);

            var trend = CoMoMotorDecoder.BuildTrend(_data.ToArray(), firmwareVersion);
            Listeners.DispatchEvents(p => p.OnTrendOnDemandRead(trend));
            return trend;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // No completeness flag is passed. The payload size is open-ended, so bytes go into a
            // growing list, checked against the running sequence number.
            HandleHeaderErrors(header, _sequenceNumber);
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            _data.AddRange(payload);

            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
