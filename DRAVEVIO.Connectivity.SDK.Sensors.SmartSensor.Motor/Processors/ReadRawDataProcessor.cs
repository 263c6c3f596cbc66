/*
 * Gathers the sensor's full raw data set by running three child processors in order: a firmware
 * read, a magnetometer read that runs only on listed firmware versions, and a simultaneous trend
 * read. Successful results are appended into _rawData, so the returned array holds the
 * magnetometer bytes, when they were read, followed by the trend bytes. The class listens to both
 * data processors itself and re-dispatches their progress, result, error and fail callbacks to its
 * own listeners. Progress is scaled against _totalDataSize, which is computed after the firmware
 * read.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    internal class ReadRawDataProcessor : SmartSensorProcessor<object, byte[], IReadRawDataListener>, IReadRawTrendListener, IReadRawMagnetometerListener
    {
        private const bool IsSmartSensor = true;

        protected override byte CommandType { get; }

        /// <summary>
        /// Matched by exact string equality against the text the firmware read returns; any other
        /// text leaves the magnetometer step skipped.
        /// </summary>
        private static readonly string[] _canReadMagnetometerFirmwares = { "9.3", "9.4" };

        private readonly int _simultaneousDataSize;
        private readonly int _magnetometerDataSize;

        private int _totalDataSize;
        private bool _canExecuteMagnetometerProcessor;
        private byte[] _rawData;

        public ReadRawDataProcessor(BluetoothTransporter transporter) 
            : base(transporter)
        {
            _simultaneousDataSize = Base.Constants.SensorParameters.RawMotorTrendSize;
            _magnetometerDataSize = Base.Constants.SensorParameters.RawMagnetometerSize;
        }

        protected override async Task<byte[]> ExecuteAsync(object param)
        {
            var flow = ProcessorFlow.Create(ReadFirmwareVersion(), ReadMagnetometerData(), ReadSimultaneousData());
            await flow.InvokeAsync();
            return _rawData;
        }

        private IFlowTask ReadFirmwareVersion() 
        {
            var processor = new Base.Processors.ReadFirmwareProcessor(Transporter);

            return ProcessorTask.New(processor, "ReadFirmwareVersion")
                .OnSuccess(OnFirmwareReadCompleted);
        }

        private IFlowTask ReadMagnetometerData()
        {
            var processor = new ReadRawMagnetometerProcessor(Transporter);
            processor.RegisterListener(this);

            return ProcessorTask.New(processor, "ReadMagnetometerData")
                .ExecuteIf(() => _canExecuteMagnetometerProcessor)
                .OnSuccess(result => _rawData = result);
        }

        private IFlowTask ReadSimultaneousData()
        {
            var processor = new ReadRawTrendProcessor(Transporter);
            processor.RegisterListener(this);

            return ProcessorTask.New(processor, "ReadSimultaneousData")
                .SetParameter(() => IsSmartSensor)
                .OnSuccess(result => _rawData = _rawData == null ? result : _rawData.Concat(result).ToArray());
        }

        private void OnFirmwareReadCompleted(string firmwareVersion)
        {
            // On a listed firmware the total is RawMotorTrendSize plus RawMagnetometerSize; on any
            // other it is the trend size alone, and the magnetometer task's condition stays false.
            _totalDataSize = _simultaneousDataSize;
            if (_canReadMagnetometerFirmwares.Contains(firmwareVersion))
            {
                _canExecuteMagnetometerProcessor = true;
                _totalDataSize += _magnetometerDataSize;
            }
        }

        void IReadRawTrendListener.OnRawTrendStart()
        {
            // Only the trend start raises the reading event; the magnetometer start callback
            // forwards nothing.
            Listeners.DispatchEvents(p => p.OnEvent(SmartSensorReadRawDataEvents.ReadingRawDataEvent));
        }

        void IReadRawTrendListener.OnRawTrendProgress(int current, int total)
        {
            // The trend processor's own total is ignored, so listeners see one scale covering both
            // reads.
            Listeners.DispatchEvents(p => p.OnReadRawDataProgress(current, _totalDataSize));
        }

        void IReadRawTrendListener.OnRawTrendEnd(byte[] result)
        {
            // Builds the same concatenation as the trend task's OnSuccess, so listeners get the
            // magnetometer prefix too.
            var combined = _rawData == null ? result : _rawData.Concat(result).ToArray();
            Listeners.DispatchEvents(p => p.OnResult(combined));
        }

        void IReadRawMagnetometerListener.OnRawMagnetometerStart()
        {
        }

        void IReadRawMagnetometerListener.OnRawMagnetometerProgress(int current, int total)
        {
            // Magnetometer progress is offset by the trend size: with trend size T, a magnetometer
            // count of 100 is reported as T + 100 of _totalDataSize.
            Listeners.DispatchEvents(p => p.OnReadRawDataProgress(_simultaneousDataSize + current, _totalDataSize));
        }

        void IReadRawMagnetometerListener.OnRawMagnetometerEnd(byte[] result)
        {
        }

        /// <summary>
        /// Command errors and exceptions from either child processor, both of which register this
        /// instance, are raised again as this processor's own events.
        /// </summary>
        void IDeviceCommandListener<CommandError>.OnError(CommandError error)
        {
            ThrowErrorEvents(error);
        }

        void IDeviceCommandListener.OnFail(System.Exception exception)
        {
            ThrowFailEvents(exception);
        }
    }
}
