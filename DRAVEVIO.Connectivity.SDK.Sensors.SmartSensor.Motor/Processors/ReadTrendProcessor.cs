/*
 * Reads the trend history stored on a motor smart sensor over Bluetooth and returns it as a list
 * of SmartSensorTrend, telling listeners when the read starts, as it progresses and when it ends.
 * ExecuteAsync first gets the nameplate and firmware version, taking them from the request or
 * reading them with the two helper processors. It then sends a trend start frame and waits for one
 * notification. OnReadyAsync decodes the entry count from that reply and starts the streamed read,
 * whose frames OnResponseAsync checks by sequence number and feeds to a TrendDataCollector. Run
 * state lives in instance fields, so ExecuteAsync resets the error and the measurement list at the
 * start of each run and sends a stop frame once the read returns.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    internal class ReadTrendProcessor : LvdauProcessor<SmartSensorTrendRequest, List<SmartSensorTrend>, IReadTrendListener>
    {
        #region Vars

        /// <summary>
        /// Helper processors that share this processor's transporter; they are called only when the
        /// request carries no nameplate or no firmware version.
        /// </summary>
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private readonly ReadNameplateProcessor _readNameplateProcessor;
        /// <summary>
        /// Start timestamp sent in the trend start frame; OnReadyAsync may reset it to 0 before
        /// restarting the trend.
        /// </summary>
        private int _timestamp;
        private SmartSensorNameplate _nameplate;
        private string _firmwareVersion;
        private List<SmartSensorTrend> _measurements;
        private short _expectedCount;
        /// <summary>
        /// Rebuilt by OnReadyAsync with the firmware version and expected count before the streamed
        /// read begins, and OnResponseAsync relies on it being set.
        /// </summary>
        private TrendDataCollector _collector;
        /// <summary>
        /// Set by OnResponseAsync on a sequence mismatch and checked after the stop frame, because
        /// the listen callback can report failure only by ending the read.
        /// </summary>
        private CommandError _error;

        #endregion

        #region Constructor

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
            _readNameplateProcessor = new ReadNameplateProcessor(transporter);
        }

        #endregion

        protected override async Task<List<SmartSensorTrend>> ExecuteAsync(SmartSensorTrendRequest request)
        {
            // Cleared so an error left by an earlier run on this instance does not fail this one.
            _error = null;

            _timestamp = request.Timestamp;

            _nameplate = request.Nameplate ?? await _readNameplateProcessor.ExecuteCommandAsync();
            if (_nameplate == null)
            {
                // Could not get nameplate, fail
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = Base.Processors.Errors.ErrorLvdau.ReadNameplateFail});
            }

            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            if (_firmwareVersion == null)
            {
                // Could not get fw, fail
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = Base.Processors.Errors.ErrorLvdau.ReadFirmwareFail});
            }

            _measurements = new List<SmartSensorTrend>();

            // Start Trend
            var sendData = SmartSensorRequestFactory.BuildStartProcessed(Base.Constants.Lvdau.FrameProcessedId.TrendRead, _timestamp);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);

            // Stop Trend
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            // Listeners receive OnTrendEnd only when OnResponseAsync recorded no error during the
            // read.
            if(_error == null) Listeners.DispatchEvents(p => p.OnTrendEnd(_measurements));
            else ThrowErrorEvents(_error);

            return _measurements;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Got response, fetch number of items expected
            _expectedCount = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);

            if(_expectedCount == 0)
            {
                // Nothing to read, fail
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = Base.Processors.Errors.ErrorLvdau.EmptyData});
            }
            // Workaround for Sensor version 2021-12-16. Cannot read all measurments 720.
            // Need to stop Trends and Restart or else we cannot read any data with the current version
            else if(_expectedCount == 720 && _timestamp != 0)
            {
                await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
                _timestamp = 0;
                // The restart uses timestamp 0, so a second reply of 720 no longer matches this
                // branch and falls through to the read. For example, a count of 720 with timestamp
                // 100 stops, restarts at 0, then reads 720 entries.
                await Transporter.WriteAndListenSingleNotifyAsync(SmartSensorRequestFactory.BuildStartProcessed(Base.Constants.Lvdau.FrameProcessedId.TrendRead, _timestamp), OnReadyAsync, this, 5);
            }
            else
            {
                Listeners.DispatchEvents(p => p.OnTrendStart(_expectedCount));

                // Init data collector
                _collector = new TrendDataCollector(_firmwareVersion, _expectedCount);

                // Start reading current
                var sendData = SmartSensorRequestFactory.BuildRequestFrame(Base.Constants.Lvdau.FrameType.ProcessedData, Base.Constants.Lvdau.FrameProcessedId.TrendRead);
                // Each notification is passed to OnResponseAsync until it returns false.
                await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnResponseAsync, this, 3);
            }

            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            var rxSequenceNumber = SmartSensorDecoder.DecodeSequenceNumber(data);
            // Frames must arrive in the order the collector expects, and a single out-of-order
            // frame ends the whole read rather than being skipped.
            if (rxSequenceNumber != _collector.GetNextSequenceNumber())
            {
                // Wrong sequence number received, fail
                _error = new CommandError(CommandErrorType.Lvdau) { Code = Base.Processors.Errors.ErrorLvdau.SequenceMismatch };
                return Task.FromResult(false);
            }

            // Add trend frame to collector, collect trends
            _collector.Collect(data.Skip(3).ToArray(), rxSequenceNumber);

            // Dispatch event when a new trend has been collected
            if (_collector.IsSequenceStart())
            {
                // A trend is built only when the collector reports a sequence start after this
                // frame, decoding its last assembled trend with the motor configuration chosen
                // from the nameplate.
                var trend = SmartSensorMotorDecoder.BuildTrend(_collector.GetLastTrend(), MotorSensorUtils.GetSelectedMotorConfig(_nameplate), _firmwareVersion);
                _measurements.Add(trend);
                Listeners.DispatchEvents(p => p.OnTrendProgress(trend, rxSequenceNumber, _expectedCount));
            }

            // Terminate trend read if all entries have been received
            return _collector.IsComplete() ? Task.FromResult(false) : Task.FromResult(true);
        }
    }
}
