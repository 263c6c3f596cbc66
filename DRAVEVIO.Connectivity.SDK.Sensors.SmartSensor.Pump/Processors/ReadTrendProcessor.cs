/*
 * Downloads the pump sensor's stored trend measurements and streams them to listeners.
 * ExecuteAsync gets the firmware version and sends a start command carrying the request timestamp.
 * OnReadyAsync reads the announced count, fires OnTrendStart, builds a trend collector and
 * requests the frames. OnResponseAsync checks each frame's sequence number and collects its
 * payload. At every sequence start it decodes one trend, appends it to _measurements and fires
 * OnTrendProgress. After the transfer, ExecuteAsync sends the stop command and then either fires
 * OnTrendEnd with the list or raises the stored error.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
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
    internal class ReadTrendProcessor : LvdauProcessor<PumpSensorTrendRequest, List<PumpSensorTrend>, IReadTrendListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;

        /// <summary>
        /// Copied from the request and sent as the parameter of the start command.
        /// </summary>
        private int _timestamp;
        private string _firmwareVersion;

        /// <summary>
        /// Created for each call only after the firmware check passes, so a firmware failure on a
        /// new instance returns null.
        /// </summary>
        private List<PumpSensorTrend> _measurements;
        private short _expectedCount;
        private TrendDataCollector _collector;

        private CommandError _error;


        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<List<PumpSensorTrend>> ExecuteAsync(PumpSensorTrendRequest request)
        {
            _timestamp = request.Timestamp;

            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();

            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = SensorCommandsError.BadFirmwareVersion });
                return _measurements;
            }

            _measurements = new List<PumpSensorTrend>();

            var sendData = SmartSensorRequestFactory.BuildStartProcessed((byte)Lvdau.RequestTrendMeasurementsData, _timestamp);

            // Returns after OnReadyAsync has run, and OnReadyAsync awaits the whole frame
            // transfer.
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);

            // The stop command is sent whatever the outcome, before OnTrendEnd or the error event.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            if (_error == null) 
                Listeners.DispatchEvents(p => p.OnTrendEnd(_measurements));
            else 
                ThrowErrorEvents(_error); 

            return _measurements;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Bytes 1 and 2 of the ready notification hold the number of data items the sensor
            // will send.
            _expectedCount = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);
            if (_expectedCount == 0) // no data
            {
                // EmptyData is raised here directly, not through _error, so ExecuteAsync still
                // fires OnTrendEnd afterwards with an empty list.
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = SensorCommandsError.EmptyData });
                return false;
            }

            // Fired before any progress event, with the count the sensor announced.
            Listeners.DispatchEvents(p => p.OnTrendStart(_expectedCount));

            _collector = new TrendDataCollector(_firmwareVersion, _expectedCount);

            var sendData = SmartSensorRequestFactory.BuildRequestFrame(0x02, (byte)Lvdau.RequestTrendMeasurementsData);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnResponseAsync, this, 3);

            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            var rxSequenceNumber = SmartSensorDecoder.DecodeSequenceNumber(data);
            // A frame out of order stops the transfer with BadSequenceNumber, and the trends
            // collected so far are still returned with the error event.
            if (rxSequenceNumber != _collector.GetNextSequenceNumber())
            {
                _error = new CommandError(CommandErrorType.Lvdau) { Code = SensorCommandsError.BadSequenceNumber };
                return Task.FromResult(false);
            }

            _collector.Collect(data.Skip(3).ToArray(), rxSequenceNumber); // Data starts on the 4th byte (3rd index)

            // Each completed trend record is decoded as soon as a sequence start appears, so
            // progress is reported during the download and not only at its end.
            if (_collector.IsSequenceStart())
            {
                var trend = PumpSensorDecoder.BuildTrend(_collector.GetLastTrend(), _firmwareVersion);
                _measurements.Add(trend);

                // Progress is reported as the sequence number of the current frame against the
                // announced count, so it is not a plain index of trends.
                Listeners.DispatchEvents(p => p.OnTrendProgress(trend, rxSequenceNumber, _expectedCount));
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
