using System.Collections.Generic;
using System.Linq;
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
    internal class ReadBatteryMatrixProcessor : CoMoProcessor<string, CoMoBatteryMonitoringMatrix, IReadBatteryMatrixListener>
    {
        /// <summary>
        /// Its own firmware reader on the same transporter, used when the caller passes no version.
        /// </summary>
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private List<byte> _data;
        private int _sequenceNumber;

        public ReadBatteryMatrixProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<CoMoBatteryMonitoringMatrix> ExecuteAsync(string firmwareVersion)
        {
            // Only null triggers a firmware read. An empty string skips the read and goes straight
            // to the FirmwareVersionCouldNotBeRead error.
            firmwareVersion = firmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            if (string.IsNullOrEmpty(firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            // The buffer and sequence are reset on every run so that a retry starts from chunk 0
            // with no leftover bytes.
            _data = new List<byte>();
            _sequenceNumber = 0;
            var sendData = CoMoRequestFactory.BuildReadRequest((byte)RequestCommand.ReadBatteryMatrix, 0x00);

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);

            var matrix = CoMoDecoder.DecodeBatteryMonitoringMatrix(_data.ToArray(), firmwareVersion);
            Listeners.DispatchEvents(p => p.OnBatteryRead(matrix));
            return matrix;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // The message length is unknown, so only the sequence is checked and EOT alone ends
            // the read.
            HandleHeaderErrors(header, _sequenceNumber);
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            // Chunks are appended in arrival order, and the decoder receives their concatenation
            // together with the firmware version.
            _data.AddRange(payload);

            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
