/*
 * Reads a block of raw accelerometer bytes from the sensor over Bluetooth. ExecuteAsync sizes a
 * ByteArrayCollector from the request, then starts a transport call that runs a write loop while
 * feeding each notification to OnDataReceivedAsync. WritePacketAsync sends one request packet per
 * iteration and advances the CoMoWriter until it reports completion. Incoming payloads build up in
 * the collector, which also drives the start, progress and end listener events.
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

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Fields hold the state of a single ExecuteAsync call and are replaced at its start, so one
    /// instance should not run two requests at once.
    /// </summary>
    internal class ReadNBAccelerometerProcessor : CoMoProcessor<CoMoRawDataAccRequest, byte[], IReadNBAccelerometerDataListener>
    {
        private byte[] _data;
        private ByteArrayCollector _collector;
        private CoMoWriter _writer;
        private int _dataSize;

        public ReadNBAccelerometerProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<byte[]> ExecuteAsync(CoMoRawDataAccRequest request)
        {
            // The expected byte count sizes the collector and is also the total reported with each
            // progress event.
            _dataSize = CoMoSensorUtils.GetAccelerometerRawDataSize(request);
            _collector = new ByteArrayCollector(_dataSize);
            var sendData = CoMoEncoder.EncodeAccelerometerRequest(request);
            // Outgoing data is split into packets no larger than the connection MTU.
            _writer = new CoMoWriter(sendData, Transporter.ConnectionMTU);

            await Transporter.WriteWithActionAndListenUntilCompleteAsync(Addresses.RawAddress,
                async () =>
                {
                    while (!_writer.IsComplete())
                    {
                        await WritePacketAsync();
                    }
                },
                OnDataReceivedAsync,
                this);

            // `_data` is assigned only when the collector completes, so this returns whatever the
            // last completed collection produced.
            return _data;
        }

        private async Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            // A zero received count means this is the first payload, so the start event fires
            // once, before anything is collected.
            if (_collector.GetRxCount() == 0)
                Listeners.DispatchEvents(p => p.OnReadNBAccelerometerDataStart());

            _collector.Collect(payload);

            if (_collector.IsComplete())
            {
                _data = _collector.GetData();
                Listeners.DispatchEvents(p => p.OnReadNBAccelerometerDataEnd(_data));
            }

            // Progress is dispatched after the end event, so the final progress report follows
            // OnReadNBAccelerometerDataEnd.
            Listeners.DispatchEvents(p => p.OnReadNBAccelerometerDataProgress(_collector.GetRxCount(), _dataSize));

            // Returns true to keep listening until CoMoDecoder.IsEot reports the header.
            return await Task.FromResult(!CoMoDecoder.IsEot(header));
        }

        private async Task WritePacketAsync()
        {
            var sendData = CoMoRequestFactory.BuildAccelerometerRawDataRequest(_writer);
            await Transporter.WriteToCharacteristicAsync(Addresses.RawAddress.WriteAddress, sendData);
            // The writer advances only after the write is awaited, so the next packet is built
            // from the updated position.
            _writer.AddTxByteCount(_writer.GetNextTxByteCount());
        }
    }
}
