/*
 * Asks the sensor over Bluetooth for a trend taken on demand and returns the decoded trend.
 * ExecuteAsync resolves the firmware version, sends the on-demand start and waits for one ready
 * notification. OnReadyAsync reads the expected frame count from it, builds a collector and
 * requests the data, and OnResponseAsync checks each frame's sequence number, collects its payload
 * and decodes finished trends. The error and the trend that the callbacks record in fields are
 * read by ExecuteAsync after the exchange, which then writes a stop command before dispatching the
 * result or the error.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Processors
{
    internal class ReadTrendOnDemandProcessor : LvdauProcessor<GenericMachineTrendOnDemandRequest, GenericMachineTrend, IReadTrendOnDemandListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private string _firmwareVersion;
        private short _expectedCount;
        private CommandError _error;
        private TrendDataCollector _collector;
        /// <summary>
        /// Only the most recently decoded trend is kept; each new one replaces the previous one.
        /// </summary>
        private GenericMachineTrend _measurement;

        public ReadTrendOnDemandProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<GenericMachineTrend> ExecuteAsync(GenericMachineTrendOnDemandRequest request)
        {
            // Per-run results are cleared so that a previous call's error or trend cannot carry
            // into this one.
            _error = null;
            _measurement = null;
            // A firmware version supplied on the request skips the extra read from the device.
            string firmware = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            _firmwareVersion = firmware;

            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) {Code = 322});
            }

            var sendData =
                SmartSensorRequestFactory.BuildTrendOnDemand(12);

            await Transporter.WriteAndListenSingleNotifyAsync(
                sendData,
                OnReadyAsync,
                this,
                5);

            // The stop is written whether or not an error was recorded, and before listeners are
            // notified.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            if (_error == null)
                Listeners.DispatchEvents(p => p.OnTrendOnDemandRead(_measurement));
            else
                ThrowErrorEvents(_error);

            // Stays null if no trend was decoded during this run.
            return _measurement;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            _expectedCount = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);

            // With a zero size, no collector is built and no data frames are requested; an error
            // is raised instead.
            if (_expectedCount == 0)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) {Code = 138});
            }
            else
            {
                _collector = new TrendDataCollector(_firmwareVersion, _expectedCount);

                var sendData = SmartSensorRequestFactory.BuildRequestFrame(
                    2,
                    12);

                await Transporter.WriteAndListenNotifyUntilCompletedAsync(
                    sendData,
                    OnResponseAsync,
                    this,
                    3);
            }

            // Returning false ends the single-notify wait; the data exchange awaited above has
            // already finished by this point.
            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            ushort sequenceNumber = SmartSensorDecoder.DecodeSequenceNumber(data);

            // A frame out of order records an error and returns false, which ends the loop;
            // ExecuteAsync raises that error after the stop command.
            if (sequenceNumber != _collector.GetNextSequenceNumber())
            {
                _error = new CommandError(CommandErrorType.Lvdau) { Code = 315 };
                return Task.FromResult(false);
            }

            _collector.Collect(data.Skip(3).ToArray(),
                sequenceNumber);

            if (_collector.IsSequenceStart())
            {
                var bytes = _collector.GetLastTrend();
                var trend = GenericMachineDecoder.BuildTrend(bytes, _firmwareVersion);
                _measurement = trend;
            }

            if (_collector.IsComplete())
            {
                // No ack is sent after last sequence. StopCommand will be sent instead.
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }
}
