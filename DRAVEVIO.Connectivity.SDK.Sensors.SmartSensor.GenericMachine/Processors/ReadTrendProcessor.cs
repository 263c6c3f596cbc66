/*
 * Downloads the trends stored after a Unix-second timestamp from the sensor over Bluetooth and
 * returns them as a list. ExecuteAsync resolves the firmware, sends the processed-data start for
 * the timestamp and waits for one ready notification. From the reported count, OnReadyAsync
 * decides whether to fail, to restart from timestamp zero or to request the data frames, and
 * OnResponseAsync validates sequence numbers, collects payloads and appends each decoded trend.
 * Listeners get a start event with the count, a progress event for each trend and, unless an error
 * was recorded, an end event with the full list. The stop command is written after the exchange
 * and before the end event or the error.
 */
using System;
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
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.GenericMachine.Processors
{
    internal class ReadTrendProcessor : LvdauProcessor<GenericMachineTrendRequest, List<GenericMachineTrend>, IReadTrendListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        /// <summary>
        /// Copied from the request so that OnReadyAsync can reset it to zero when it restarts the
        /// read.
        /// </summary>
        private int _timestamp;
        private string _firmwareVersion;
        private List<GenericMachineTrend> _measurements;
        private short _expectedCount;
        private TrendDataCollector _collector;
        private CommandError _error;

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<List<GenericMachineTrend>> ExecuteAsync(GenericMachineTrendRequest request)
        {
            _error = null;
            _timestamp = request.Timestamp;

            string firmware = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();
            _firmwareVersion = firmware;

            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) {Code = 322});
            }

            // A fresh list for each run; trends are appended in the order their frames arrive.
            _measurements = new List<GenericMachineTrend>();

            var sendData = GenericMachineRequestFactory.BuildStartProcessed(2, _timestamp);

            await Transporter.WriteAndListenSingleNotifyAsync(
                sendData,
                OnReadyAsync,
                this,
                5);

            await Transporter.WriteAsync(GenericMachineRequestFactory.BuildStop());

            if (_error == null)
                Listeners.DispatchEvents(p => p.OnTrendEnd(_measurements));
            else
                ThrowErrorEvents(_error);

            return _measurements;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            _expectedCount = GenericMachineDecoder.DecodeDataSize(data[1], data[2]);

            if (_expectedCount == 0)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) {Code = 138});
            }
            else if (_expectedCount == 720 && _timestamp != 0)
            {
                // We get the most recent data requesting again with a 0 timestamp.
                await Transporter.WriteAsync(GenericMachineRequestFactory.BuildStop());
                // Zeroing the timestamp before the nested start makes the nested OnReadyAsync skip
                // this branch, so for a count of 720 with a nonzero timestamp the read is
                // restarted at most once per run.
                _timestamp = 0;
                await Transporter.WriteAndListenSingleNotifyAsync(
                    GenericMachineRequestFactory.BuildStartProcessed(2, _timestamp),
                    OnReadyAsync,
                    this,
                    5);
            }
            else
            {
                // Listeners learn the expected count before any data frame is requested.
                Listeners.DispatchEvents(p => p.OnTrendStart(_expectedCount));

                _collector = new TrendDataCollector(_firmwareVersion, _expectedCount);

                var sendData = GenericMachineRequestFactory.BuildRequestFrame(
                    2,
                    2);

                await Transporter.WriteAndListenNotifyUntilCompletedAsync(
                    sendData,
                    OnResponseAsync,
                    this,
                    3);
            }

            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            // Each frame must carry exactly the sequence number the collector expects next; a gap
            // or a repeat records an error and returns false, which ends the listening loop.
            ushort rxSequenceNumber = SmartSensorDecoder.DecodeSequenceNumber(data);

            if (rxSequenceNumber != _collector.GetNextSequenceNumber())
            {
                _error = new CommandError(CommandErrorType.Lvdau) { Code = 315 };
                return Task.FromResult(false);
            }

            // The first three bytes are dropped and the rest of the frame is stored under its
            // sequence number.
            _collector.Collect(data.Skip(3).ToArray(),
                rxSequenceNumber);

            if (_collector.IsSequenceStart())
            {
                var bytes = _collector.GetLastTrend();

                var trend = GenericMachineDecoder.BuildTrend(bytes, _firmwareVersion);

                _measurements.Add(trend);

                // Progress reports the frame's sequence number as the current position against the
                // expected count, not the number of trends decoded so far.
                Listeners.DispatchEvents(p =>
                    p.OnTrendProgress(
                        trend,
                        rxSequenceNumber,
                        _expectedCount
                    )
                );
            }

            if (_collector.IsComplete())
            {
                // No ack is sent after last sequence. StopCommand will be sent instead.
                return Task.FromResult(false);
            }

            // Returning true keeps the loop going for the next frame.
            return Task.FromResult(true);
        }
    }
}
