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
    /// Writes a nameplate in MTU-sized chunks. Each chunk waits for one acknowledging notification
    /// before the next is sent.
    /// </summary>
    internal class WriteNameplateProcessor : CoMoProcessor<CoMoPumpNameplateWriteRequest, bool, IWriteNameplateListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private CoMoWriter _writer;

        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(CoMoPumpNameplateWriteRequest request)
        {
            // The firmware version selects the encoded nameplate layout, so it must be known
            // before encoding.
            var firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            if (string.IsNullOrEmpty(firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            // The writer splits the encoded bytes according to the connection MTU.
            _writer = new CoMoWriter(CoMoPumpEncoder.EncodeNameplate(request.NameplateModel, firmwareVersion), Transporter.ConnectionMTU);

            while (!_writer.IsComplete())
            {
                var sendData = CoMoRequestFactory.BuildWriteRequest(_writer, OperationTypes.NameplateType, 0x00);
                // This waits for a single notification. A failing acknowledgment is raised by
                // HandleHeaderErrors before the chunk is counted as sent.
                await Transporter.WriteAndListenSingleNotifyAsync(Addresses.OperationalConfigAddress, sendData, OnDataReceivedAsync, this);
                // Progress advances only after the acknowledgment, so IsComplete reflects bytes
                // the sensor has confirmed.
                _writer.AddTxByteCount(_writer.GetNextTxByteCount());
            }

            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // Each acknowledgment is a standalone response, so it is checked as sequence 0 and
            // complete.
            HandleHeaderErrors(header, 0, true);
            // Returning false stops listening after one notification.
            return Task.FromResult(false);
        }
    }
}
