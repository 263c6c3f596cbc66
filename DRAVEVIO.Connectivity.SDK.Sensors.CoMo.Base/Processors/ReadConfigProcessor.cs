/*
 * Reads the sensor's tag configuration, which can span several notifications. ExecuteAsync writes
 * a read request and waits while OnDataReceivedAsync appends each payload to a collector. Once the
 * collector reports complete, the joined bytes are decoded into _sensorConfig, which is then
 * dispatched to listeners and returned.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class ReadConfigProcessor : CoMoProcessor<object, CoMoTagConfig, IReadConfigListener>
    {
        private CoMoTagConfig _sensorConfig;
        private ByteArrayCollector _collector;
        private int _sequenceNumber;

        public ReadConfigProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<CoMoTagConfig> ExecuteAsync(object data)
        {
            // A fresh collector for each call keeps bytes from an earlier read out of this one.
            _collector = new ByteArrayCollector(31);
            byte[] sendData = CoMoRequestFactory.BuildReadRequest((byte)ServiceType.Common, (byte)ReadLimitType.Config);

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(
                Addresses.OperationalConfigAddress,
                sendData,
                OnDataReceivedAsync,
                this
            );

            Listeners.DispatchEvents(p => p.OnConfigRead(_sensorConfig));

            return _sensorConfig;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);
            if (_collector.IsComplete())
            {
                // Decoding waits until the collector is complete. If the end-of-transmission
                // header arrives first, _sensorConfig keeps its previous value, which is null on
                // the first call.
                _sensorConfig = CoMoDecoder.BuildTagConfig(_collector.GetData());
            }

            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            // Returning true keeps listening for more notifications, and the end-of-transmission
            // header stops it.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
