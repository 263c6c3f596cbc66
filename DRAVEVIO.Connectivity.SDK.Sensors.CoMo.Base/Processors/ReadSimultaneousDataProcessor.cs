/*
 * Fetches a block of simultaneous raw data from the sensor. It first reads the firmware version
 * and uses it to encode the fetch request. That request is then written in MTU-bounded packets on
 * the raw-data address while incoming notifications are collected. The write loop and the receive
 * callback share the collector, writer, size and sequence counter held in fields, so one instance
 * serves one request at a time. Listeners get start, progress and end events, and the assembled
 * bytes are returned once the transporter call finishes.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using JetBrains.Annotations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    [UsedImplicitly]
    internal class ReadSimultaneousDataProcessor : CoMoProcessor<CoMoRawDataSimultaneousRequest, byte[], IReadSimultaneousDataListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;

        /// <summary>
        /// Set only when the collector reports completion; if the exchange ends earlier,
        /// ExecuteAsync returns whatever this field already holds.
        /// </summary>
        private byte[] _data;
        private ByteArrayCollector _collector;
        private CoMoWriter _writer;
        /// <summary>
        /// Expected sequence number of the next notification, checked against each header and then
        /// incremented; ExecuteAsync does not reset it.
        /// </summary>
        private int _sequenceNumber;
        private int _dataSize;

        public ReadSimultaneousDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(Transporter);
        }

        protected override async Task<byte[]> ExecuteAsync(CoMoRawDataSimultaneousRequest request)
        {
            var firmwareVersion = await _readFirmwareProcessor.ExecuteCommandAsync(null);
            if (string.IsNullOrEmpty(firmwareVersion))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            // The collector is sized from this total, and progress events report against it.
            _dataSize = CoMoSensorUtils.GetSimultaneousRawDataSize(request);
            _collector = new ByteArrayCollector(_dataSize);
            var sendData = CoMoEncoder.EncodeSimultaneousDataFetchRequest(request, firmwareVersion);
            // The writer splits the encoded request into chunks bounded by the connection MTU.
            _writer = new CoMoWriter(sendData, Transporter.ConnectionMTU);

            // The action keeps writing chunks until the writer is complete, while the callback
            // handles notifications on the same address.
            await Transporter.WriteWithActionAndListenUntilCompleteAsync(Addresses.RawAddress, async () =>
                {
                    while (!_writer.IsComplete())
                    {
                        await WritePacketAsync();
                    }

                }, OnDataReceivedAsync, this);

            return _data;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // An empty collector means this is the first notification, so the start event fires
            // once per fill of the collector.
            if (_collector.GetRxCount() == 0)
            {
                Listeners.DispatchEvents(p => p.OnReadSimultaneousDataStart());
            }

            _collector.Collect(payload);

            if (_collector.IsComplete())
            {
                _data = _collector.GetData();

                Listeners.DispatchEvents(p => p.OnReadSimultaneousDataEnd(_data));
            }

            // The header is checked against the expected sequence number before that number is
            // advanced.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());

            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            Listeners.DispatchEvents(p => p.OnReadSimultaneousDataProgress(_collector.GetRxCount(), _dataSize));

            // False on an end-of-transmission header tells the transporter to stop listening; any
            // other header keeps it open.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }

        private async Task WritePacketAsync()
        {
            var sendData = CoMoRequestFactory.BuildSimultaneousRawDataRequest(_writer);

            await Transporter.WriteToCharacteristicAsync(Addresses.RawAddress.WriteAddress, sendData);

            // Advancing the writer by the chunk just sent is what lets IsComplete end the write
            // loop.
            _writer.AddTxByteCount(_writer.GetNextTxByteCount());
        }
    }
}
