/*
 * Reads stored trend measurements from the sensor's historical-data characteristic and keeps only
 * those newer than the request's last known measurement. ExecuteAsync first makes sure a firmware
 * version is known, because decoding each block depends on it. It then reads the characteristic
 * repeatedly, and each read hands a batch to OnDataReceivedAsync, which decodes 32-byte blocks.
 * That handler ends the loop through StopReading when a batch repeats, a block is empty, an
 * already known measurement is reached, or only the latest one was wanted. Collected trends are
 * keyed by measurement index in _trendsDict and are dispatched to listeners when reading ends.
 */
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadTrendProcessor : EdwinProcessor<EdwinTrendRequest, List<EdwinTrend>, IReadTrendListener>
    {
        private const int MinimumMeasurementTimestamp = 946684800; // 01-01-2000
        private const int HistoricalDataSize = 32;
        private const int DataBlockIndexStartPosition = 4;
        private const int DataBlockIndexSize = 2;

        private readonly ReadFirmwareRevisionProcessor _readFirmwareProcessor;
        /// <summary>
        /// Keyed by measurement index, so a measurement seen twice is stored only once.
        /// </summary>
        private readonly IDictionary<uint, EdwinTrend> _trendsDict;
        /// <summary>
        /// Controls the read loop in ExecuteAsync; StopReading and HandlePermissionDenied clear it.
        /// </summary>
        private bool _readHistoricalData;
        /// <summary>
        /// Starts at 0, so a first batch whose index bytes read 0 is already treated as a repeat.
        /// </summary>
        private long _previousBatchIdx;
        private EdwinTrendRequest _request;

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _trendsDict = new Dictionary<uint, EdwinTrend>();
            _readFirmwareProcessor = new ReadFirmwareRevisionProcessor(transporter);
        }

        protected override async Task<List<EdwinTrend>> ExecuteAsync(EdwinTrendRequest request)
        {
            _request = request;

            // The decoder needs the firmware version, so it is read from the device when the
            // caller did not supply one; if that read also yields null, an error event is raised.
            if (request.FirmwareVersion == null)
            {
                request.FirmwareVersion = await _readFirmwareProcessor.ExecuteCommandAsync();
                if (request.FirmwareVersion == null)
                {
                    ThrowErrorEvents(new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead));
                }
            }

            try
            {
                _readHistoricalData = true;
                // Each pass performs one characteristic read, and the loop ends only once a
                // handler clears _readHistoricalData.
                while (_readHistoricalData)
                {
                    await Transporter.ReadFromCharacteristicAsync(Characteristics.HistoricalData, OnDataReceivedAsync, this);
                }
            }
            catch (Exception exception)
            {
                // A read-not-permitted failure ends reading normally, so the trends gathered so
                // far are still returned; any other exception propagates.
                if (!ConnectivityCoreSdk.PlatformServices.IsReadNotPermittedException(exception))
                    throw exception;
            }

            var trends = _trendsDict.Values.ToList();
            Listeners.DispatchEvents(p => p.OnTrendEnd(trends));

            return trends;
        }

        /// <summary>
        /// Stops the read loop and reports the denial as handled.
        /// </summary>
        protected override bool HandlePermissionDenied()
        {
            _readHistoricalData = false;
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            if (IsDuplicatedBatch(data))
                return Task.FromResult(false);

            var itemsQuantity = data.Length / HistoricalDataSize;
            var containsItems = true;
            // Blocks are walked from last to first; for example, a 96-byte batch gives blocks 2, 1
            // and 0 at offsets 64, 32 and 0, and trailing bytes short of a full block are ignored.
            for (var blockCounter = itemsQuantity - 1; blockCounter >= 0; blockCounter--)
            {
                var buffer = data.Skip(HistoricalDataSize * blockCounter).Take(HistoricalDataSize).ToArray();

                if (buffer.All(p => p == 0xFF))
                {
                    containsItems = false; // Represent empty block, there is no need processing => continue.
                    continue;
                }

                var measurement = EdwinDecoder.BuildMeasurement(buffer, _request.FirmwareVersion);
                // Reaching a measurement at or before the requested one ends the whole read and
                // leaves the rest of this batch unprocessed.
                if (IsMeasurementOlderThanRequested(measurement))
                    return Task.FromResult(false);

                if (IsMeasurementValid(measurement))
                {
                    _trendsDict.Add(measurement.Idx, measurement);
                    Listeners.DispatchEvents(p => p.OnTrendProgress(measurement, _trendsDict.Count));
                }

                // Only the first non-empty block examined is used, whether or not it passed
                // validation.
                if (_request.ReadOnlyLastMeasurement)
                {
                    StopReading();
                    return Task.FromResult(false);
                }
            }
            // If any block in the batch was all 0xFF, reading stops once the whole batch has been
            // walked.
            if (!containsItems)
                StopReading();

            return Task.FromResult(false);
        }

        private bool IsDuplicatedBatch(byte[] data)
        {
            // Bytes 4 and 5 of the batch are read as a 16-bit index in the platform's byte order,
            // via BitConverter.
            var currentIdx = BitConverter.ToUInt16(data.Skip(DataBlockIndexStartPosition).Take(DataBlockIndexSize).ToArray(), 0);

            if (_previousBatchIdx == currentIdx)
            {
                StopReading();
                return true;
            }

            _previousBatchIdx = currentIdx;
            return false;
        }

        private bool IsMeasurementOlderThanRequested(EdwinTrend measurement)
        {
            // With no last measurement id (0), the timestamp decides; otherwise the index decides.
            // For example, LastMeasurementId 120 stops at a measurement whose Idx is 120 or lower.
            var isMeasurementOlderThanLastMeasurement = _request.LastMeasurementId == 0 ? measurement.Timestamp <= _request.LastMeasurementTimestamp : measurement.Idx <= _request.LastMeasurementId;

            if (isMeasurementOlderThanLastMeasurement)
            {
                StopReading();
                return true;
            }
            return false;
        }

        private bool IsMeasurementValid(EdwinTrend measurement)
        {
            // Rejects duplicates and any timestamp that is not newer than both the requested last
            // timestamp and the fixed minimum.
            return !_trendsDict.ContainsKey(measurement.Idx) && measurement.Timestamp > _request.LastMeasurementTimestamp && measurement.Timestamp > MinimumMeasurementTimestamp;
        }

        private void StopReading()
        {
            _readHistoricalData = false;
        }
    }
}
