/*
 * Fetches one trend measurement on demand. The nameplate and firmware version come from the
 * request or, when absent, from nested ReadNameplateProcessor and ReadFirmwareProcessor runs,
 * because the firmware configures the trend collector and the nameplate selects the motor
 * configuration used in decoding. The ready reply to a trend-on-demand frame gives the expected
 * count. OnResponseAsync then checks each frame's sequence number, collects its payload and
 * decodes a trend whenever a sequence starts. Failures inside the callbacks are stored in _error
 * and reported only after the stop frame is written, in place of the OnTrendOnDemandRead event.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    internal class ReadTrendOnDemandProcessor : LvdauProcessor<SmartSensorTrendOnDemandRequest, SmartSensorTrend, IReadTrendOnDemandListener>
    {
        private readonly Base.Processors.ReadFirmwareProcessor _readFirmwareProcessor;
        private readonly ReadNameplateProcessor _readNameplateProcessor;

        private SmartSensorTrend _measurement;
        private short _expectedCount;
        private Collectors.TrendDataCollector _collector;
        private CommandError _error;
        private SmartSensorNameplate _nameplate;
        private string _firmwareVersion;

        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) 
            : base(transporter)
        {
            _readFirmwareProcessor = new Base.Processors.ReadFirmwareProcessor(transporter);
            _readNameplateProcessor = new ReadNameplateProcessor(transporter);
        }

        protected override async Task<SmartSensorTrend> ExecuteAsync(SmartSensorTrendOnDemandRequest request)
        {
            _nameplate = request.Nameplate ?? await _readNameplateProcessor.ExecuteCommandAsync();
            // A no-nameplate-set result from ReadNameplateProcessor is a non-null placeholder, so
            // it passes this check; a null raises an error event, but execution continues.
            if (_nameplate == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau){Code = Base.Processors.Errors.ErrorLvdau.ReadNameplateFail});
            }

            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau){Code = Base.Processors.Errors.ErrorLvdau.ReadFirmwareFail});
            }

            var sendData = SmartSensorRequestFactory.BuildTrendOnDemand(Base.Constants.Lvdau.FrameProcessedId.TrendOnDemand);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);

            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            if (_error == null)
                Listeners.DispatchEvents(p => p.OnTrendOnDemandRead(_measurement));
            else
                ThrowErrorEvents(_error);

            return _measurement;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Bytes 1 and 2 of the ready frame hold the count; zero records EmptyData and skips
            // the data request, leaving _measurement unchanged.
            _expectedCount = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);
            if (_expectedCount == 0)
            {
                _error = new CommandError(CommandErrorType.Lvdau) { Code = Base.Processors.Errors.ErrorLvdau.EmptyData };
            }
            else
            {
                _collector = new Collectors.TrendDataCollector(_firmwareVersion, _expectedCount);

                var sendData = SmartSensorRequestFactory.BuildRequestFrame(Base.Constants.Lvdau.FrameType.ProcessedData, Base.Constants.Lvdau.FrameProcessedId.TrendOnDemand);
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnResponseAsync, this, 3);
            }
            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            var sequenceNumber = SmartSensorDecoder.DecodeSequenceNumber(data);
            // Frames must arrive in the order the collector expects; a single out-of-order number
            // records SequenceMismatch and ends listening, so no further frames are collected.
            if (sequenceNumber != _collector.GetNextSequenceNumber())
            {
                _error = new CommandError(CommandErrorType.Lvdau) { Code = Base.Processors.Errors.ErrorLvdau.SequenceMismatch };
                return Task.FromResult(false);
            }
            
            _collector.Collect(data.Skip(3).ToArray(), sequenceNumber);

            // _measurement is rebuilt each time the collector reports a sequence start, so the
            // returned trend is the last one built before completion or a stop.
            if (_collector.IsSequenceStart())
            {
                _measurement = SmartSensorMotorDecoder.BuildTrend(_collector.GetLastTrend(), MotorSensorUtils.GetSelectedMotorConfig(_nameplate), _firmwareVersion);
            }

            if (_collector.IsComplete())
            {
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }
}
