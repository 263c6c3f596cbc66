/*
 * Reads the battery voltage. A raw start frame opens the exchange, and the ready notification
 * gives the expected payload size. One request then fetches the data, which is decoded, followed
 * by a stop frame and a listener event. OnReadyAsync and OnResponseAsync share the collector
 * field, and ExecuteAsync returns the voltage field after the awaited exchange.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    class ReadBatteryProcessor : LvdauProcessor<object, float, IReadBatteryListener>
    {
        private RawDataCollector _rawDataCollector;

        private float _voltage;

        // Constructor
        public ReadBatteryProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {}

        // Handle for target-case processor's execution logic. This method is invokedwhen user called "Execute" or
        // "ExecuteAsync" function.
        protected override async Task<float> ExecuteAsync(object data)
        {
            // Send command to read battery voltage
            byte[] sendData = SmartSensorRequestFactory.BuildStartRaw(FrameRawId.BatteryVoltage,
                RawSampling.BatteryVoltage.Sampling);

            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);

            return _voltage;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Bytes 1 and 2 of the ready notification give the size; zero raises error 138 and no
            // data is requested, leaving the voltage field unchanged.
            short expectedSize = SmartSensorDecoder.DecodeDataSize(data[1], data[2]);
            if (expectedSize == 0)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau)
                {
                    Code = 138
                });
            }
            else
            {
                _rawDataCollector = new RawDataCollector(expectedSize, RawSampling.BatteryVoltage);

                byte[] sendData = SmartSensorRequestFactory.BuildRequestFrame(0x01, FrameRawId.BatteryVoltage);
                await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnResponseAsync, this, 3);
            }

            return false;
        }

        private async Task<bool> OnResponseAsync(byte[] data)
        {
            // The first three bytes are dropped, and only the rest is treated as sampled data.
            byte[] lvdauData = data.Skip(3).ToArray();

            _rawDataCollector.Collect(lvdauData);
            // Decoding happens after this single response, using whatever the collector has
            // gathered.
            await OnDoneAsync();

            return false;
        }

        private async Task OnDoneAsync()
        {
            // A null decode result is stored as 0, so listeners and callers get 0 rather than no
            // value.
            _voltage = SmartSensorDecoder.DecodeBatteryVoltage(_rawDataCollector.GetData()) ?? 0;

            // The stop frame is written before listeners are told.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            Listeners.DispatchEvents(p => p.OnBatteryRead(_voltage));
        }
    }
}
