/*
 * Downloads a sensor's raw time-series data over Bluetooth and hands the assembled bytes to
 * listeners and the caller. The firmware revision is read first through a nested processor,
 * because the expected total size comes from that revision. ExecuteAsync then reads the
 * time-series characteristic over and over, while OnDataReceivedAsync adds each chunk to a
 * collector and reports progress. A shared flag connects the two: it ends the loop once the
 * collector is complete or permission is denied.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadRawDataProcessor : EdwinProcessor<object, byte[], IReadRawDataListener>
    {
        private readonly ReadFirmwareRevisionProcessor _readFirmwareProcessor;

        private bool _readTimeSeriesData;
        private ByteArrayCollector _rawDataCollector;
        private byte[] _result;
        private string _firmware;

        public ReadRawDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareRevisionProcessor(transporter);
        }

        protected override async Task<byte[]> ExecuteAsync(object obj)
        {
            // The flag is set again on every run, because a finished run leaves it false.
            _readTimeSeriesData = true;

            _firmware = await _readFirmwareProcessor.ExecuteCommandAsync(null, false);
            if (_firmware == null)
            {
                ThrowErrorEvents(new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead));
            }

            // The collector's target length is the firmware-specific raw data size, and the
            // completion check depends on it.
            _rawDataCollector = new ByteArrayCollector(SensorParameters.GetRawDataSize(_firmware));

            while (_readTimeSeriesData)
            {
                // Each pass makes one read, which gives one chunk to OnDataReceivedAsync, and the
                // loop goes on until the callback or HandlePermissionDenied clears the flag.
                await Transporter.ReadFromCharacteristicAsync(Characteristics.Timeseries, OnDataReceivedAsync, this);
            }
            Listeners.DispatchEvents(p => p.OnRawDataEnd(_result));
            return _result;
        }

        /// <summary>
        /// OnDataReceivedAsync event handler for ReadTimeSeriesData
        /// </summary>
        /// <param name="data"></param>
        /// <returns>True if more data has to be processed</returns>
        private async Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // Progress is reported as the received count against the same firmware-derived total,
            // so a listener can compute a fraction.
            _rawDataCollector.Collect(data);
            if (!_rawDataCollector.IsComplete())
            {
                Listeners.DispatchEvents(p =>
                    p.OnRawDataProgress(_rawDataCollector.GetRxCount(), SensorParameters.GetRawDataSize(_firmware)));
            
            }
            else
            {
                _result = _rawDataCollector.GetData();
                _readTimeSeriesData = false;
            }

            // Returning false ends this single read, and the while loop in ExecuteAsync issues the
            // next one.
            return await Task.FromResult(false);
        }

        /// <summary>
        /// HandlePermissionDenied event handler for TransporterParent
        /// </summary>
        /// <returns>True if more data has to be processed</returns>
        protected override bool HandlePermissionDenied()
        {
            // Clearing the flag stops ExecuteAsync from issuing more reads after access is
            // refused.
            _readTimeSeriesData = false;
            return base.HandlePermissionDenied();
        }
    }
}
