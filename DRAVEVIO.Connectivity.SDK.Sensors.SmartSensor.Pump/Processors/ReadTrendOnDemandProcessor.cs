/*
 * Fetches a single on-demand trend measurement from the pump sensor and reports it to listeners.
 * ExecuteAsync gets the firmware version and sends the on-demand request. OnReadyAsync reads the
 * data size announced in the first notification, creates a trend collector for it and requests the
 * frames. OnResponseAsync checks each frame's sequence number, collects the payload and decodes a
 * trend whenever the collector reports a sequence start. Errors found in the callbacks are stored
 * in _error and raised by ExecuteAsync only after the stop command has been sent.
 */
using System.Threading.Tasks;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils;


namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    internal class ReadTrendOnDemandProcessor: LvdauProcessor<PumpSensorTrendOnDemandRequest, PumpSensorTrend, IReadTrendOnDemandListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;

        /// <summary>
        /// Replaced each time a trend is decoded, so it ends up holding the last one; it stays null
        /// if no trend is decoded.
        /// </summary>
        private PumpSensorTrend _measurement;
        /// <summary>
        /// The count the sensor announces in its first notification; zero means there is nothing to
        /// read.
        /// </summary>
        private short _expectedCount;
        private TrendDataCollector _collector;

        /// <summary>
        /// A failure recorded inside a callback, so that ExecuteAsync reports it after the transfer
        /// instead of in the middle of the stream.
        /// </summary>
        private CommandError _error;
        string _firmwareVersion = null;


        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<PumpSensorTrend> ExecuteAsync(PumpSensorTrendOnDemandRequest request)
        {
            // The firmware version is needed before any frame arrives, because it sets the trend
            // record size and the decoding layout.
            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();

            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = SensorCommandsError.BadFirmwareVersion });
                return _measurement;
            }

            var sendData = SmartSensorRequestFactory.BuildTrendOnDemand((byte)Lvdau.RequestOnDemandData);
            // Returns after OnReadyAsync has run, and OnReadyAsync itself awaits the whole frame
            // transfer.
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);

            // The stop command is sent on both the success path and the error path, before any
            // listener event is fired.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            if (_error == null) 
                Listeners.DispatchEvents(p => p.OnTrendOnDemandRead(_measurement));
            else 
                ThrowErrorEvents(_error);

            return _measurement;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Bytes 1 and 2 of the ready notification hold the announced data size.
            _expectedCount = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);
            if (_expectedCount == 0) // no data
            {
                // No frames are requested, so ExecuteAsync raises EmptyData and returns a null
                // measurement.
                _error = new CommandError(CommandErrorType.Lvdau) { Code = SensorCommandsError.EmptyData };
                return false;
            }

            // The collector needs both the firmware-specific trend size and the announced count to
            // know when the transfer is complete.
            _collector = new TrendDataCollector(_firmwareVersion, _expectedCount); 

            var sendData = SmartSensorRequestFactory.BuildRequestFrame(0x02, (byte)Lvdau.RequestOnDemandData);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnResponseAsync, this, 3);

            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            var rxSequenceNumber = SmartSensorDecoder.DecodeSequenceNumber(data);
            // Frames must arrive in the order the collector expects. A gap or a repeated frame
            // ends the transfer with BadSequenceNumber, and any trend already decoded is still
            // returned.
            if (rxSequenceNumber != _collector.GetNextSequenceNumber())
            {
                _error = new CommandError(CommandErrorType.Lvdau) { Code = SensorCommandsError.BadSequenceNumber };
                return Task.FromResult(false);
            }

            _collector.Collect(data.Skip(3).ToArray(), rxSequenceNumber); // Data starts on the 4th byte (3rd index)

            // A trend is taken from GetLastTrend and decoded only when the collector reports a
            // sequence start; other frames only add bytes.
            if (_collector.IsSequenceStart())
            {
                _measurement = PumpSensorDecoder.BuildTrend(_collector.GetLastTrend(), _firmwareVersion);
            }

            // Returning false ends the loop once all announced data is in; returning true asks for
            // the next frame.
            if (_collector.IsComplete())
            {
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }
}
