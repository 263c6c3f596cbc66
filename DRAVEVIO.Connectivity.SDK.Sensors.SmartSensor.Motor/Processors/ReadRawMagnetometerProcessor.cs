/*
 * Reads one raw magnetometer capture. A start frame for 1024 samples is answered by a ready
 * notification, whose handler requests the raw frames and collects RawMagnetometerSize payload
 * bytes through OnResponseAsync. _result is seeded from the ready frame and extended with the
 * collected bytes, then handed to OnRawMagnetometerEnd and returned. A stop frame is written once
 * the listens finish, whatever they produced.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Models;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Motor.Processors
{
    internal class ReadRawMagnetometerProcessor : LvdauProcessor<object, byte[], IReadRawMagnetometerListener>
    {
        private const int SampleCount = 1024;
        private readonly int _rawMagnetometerSize;
        private byte[] _result;
        private ByteArrayCollector _rawDataCollector;

        public ReadRawMagnetometerProcessor(BluetoothTransporter transporter) 
            : base(transporter)
        {
            _rawMagnetometerSize = Base.Constants.SensorParameters.RawMagnetometerSize;
        }

        protected override async Task<byte[]> ExecuteAsync(object input)
        {
            var sendData = SmartSensorRequestFactory.BuildStartRaw(Base.Constants.Lvdau.FrameRawId.Magnetometer, SampleCount);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);

            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            
            // If the ready frame reported zero packets or never arrived, _result keeps its earlier
            // value, null on a fresh instance, and that is what is dispatched and returned.
            Listeners.DispatchEvents(p => p.OnRawMagnetometerEnd(_result));
            return _result;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Bytes 1 and 2 of the ready frame carry the packet count; zero raises an EmptyData
            // error and no data frames are requested.
            var packetCount = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);
            if (packetCount == 0)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau){Code = Base.Processors.Errors.ErrorLvdau.EmptyData});
                return false;
            }

            // The four bytes at offsets 4 to 7 of the ready frame start the result, so a complete
            // read is 4 + RawMagnetometerSize bytes long.
            _result = data.Skip(4).Take(4).ToArray();
            Listeners.DispatchEvents(p => p.OnRawMagnetometerStart());

            _rawDataCollector = new ByteArrayCollector(_rawMagnetometerSize);

            var sendData = SmartSensorRequestFactory.BuildRequestFrame(Base.Constants.Lvdau.FrameType.RawData, Base.Constants.Lvdau.FrameRawId.Magnetometer);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnResponseAsync, this, 3);

            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            _rawDataCollector.Collect(data.Skip(3).ToArray());
            // Reports the collector's running count against RawMagnetometerSize after every
            // notification, the final one included.
            Listeners.DispatchEvents(p => p.OnRawMagnetometerProgress(_rawDataCollector.GetRxCount(), _rawMagnetometerSize));

            if (_rawDataCollector.IsComplete())
            {
                _result = _result.Concat(_rawDataCollector.GetData()).ToArray();
                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }
}
