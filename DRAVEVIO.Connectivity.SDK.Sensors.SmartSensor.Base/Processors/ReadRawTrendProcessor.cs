/*
 * Streams a raw trend from the sensor and gathers it into one byte array. ExecuteAsync picks the
 * expected size, writes a start frame and passes the first notification to OnReadyAsync. That
 * handler reads the packet count and either raises an error or requests the data, feeding every
 * following notification to OnResponseAsync. OnResponseAsync appends each payload to
 * _rawDataCollector and reports progress until the collector is full. ExecuteAsync then writes a
 * stop frame and dispatches the end event with _result, which is still null on a first run if
 * nothing was collected.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    // this is used for streaming raw data service
    internal class ReadRawTrendProcessor : LvdauProcessor<bool, byte[], IReadRawTrendListener>
    {
        private int _rawTrendSize;
        private byte[] _result;

        private ByteArrayCollector _rawDataCollector;
        
        public ReadRawTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        #region Command

        protected override async Task<byte[]> ExecuteAsync(bool isSmartSensor)
        {
            // Expected byte total: 18444 when the flag is true and 12296 when it is false; it
            // sizes the collector and is the total reported with progress.
            _rawTrendSize = isSmartSensor ? 18444 : 12296;
            
            var sendData = SmartSensorRequestFactory.BuildStartRaw(0x06, 0x01);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);
            
            // stop streaming
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            
            Listeners.DispatchEvents(p => p.OnRawTrendEnd(_result));
            return _result;
        }
        
        #endregion

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Read from bytes 1 and 2 of the first notification and only used to tell an empty
            // trend (zero) from one with data.
            var packetCount = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);
            if (packetCount == 0)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = 138 }); // trend not found
            }
            else
            {
                Listeners.DispatchEvents(p => p.OnRawTrendStart());
                // A new collector for each read, so the received count starts at zero every time.
                _rawDataCollector = new ByteArrayCollector(_rawTrendSize);            
                var sendData = SmartSensorRequestFactory.BuildRequestFrame(0x01, 0x06);
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnResponseAsync, this, 3);
            }
            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            // Only the bytes after the first three of each notification count toward the expected
            // size.
            _rawDataCollector.Collect(data.Skip(3).ToArray());
            Listeners.DispatchEvents(p => p.OnRawTrendProgress(_rawDataCollector.GetRxCount(), _rawTrendSize));
            if (_rawDataCollector.IsComplete())
            {
                _result = _rawDataCollector.GetData();
                return Task.FromResult(false);
            }
            // Returns true while data is still missing and false once the collector reports
            // completion.
            return Task.FromResult(true);
        }
    }
}
