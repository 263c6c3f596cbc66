/*
 * Reads a sensor's tag configuration over Bluetooth. It first gets the firmware version through
 * its own firmware processor, then sends a config-read start frame. When the device answers, it
 * requests chunks until a collector sized for that firmware is full. The callbacks share state
 * through fields, so the version must be set before OnReadyAsync sizes the collector. ExecuteAsync
 * returns the config that was stored once the last chunk arrived.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Lvdau;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base
{
    abstract class ReadConfigProcessorBase : LvdauProcessor<object, SmartSensorTagConfig, IReadConfigListener>
    {
        // Instance of ReadFirmware processor (ConnectivitySDK use this to access device firmware)
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;

        /// <summary>
        /// Recreated on every ready notification; it holds the chunks gathered so far and decides
        /// when the transfer is complete.
        /// </summary>
        private ByteArrayCollector _collector;

        private SmartSensorTagConfig _tagConfig;

        private string _firmwareVersion;

        /// <summary>
        /// Subclasses give the total config length in bytes for a firmware version, and the
        /// collector stops requesting once that many bytes have arrived.
        /// </summary>
        protected abstract int GetTagConfigSize(string fw);
        protected abstract SmartSensorTagConfig BuildTagConfig(byte[] data, string firmwareVersion);

        // Constructor
        public ReadConfigProcessorBase(BluetoothTransporter transporter)
            : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<SmartSensorTagConfig> ExecuteAsync(object data)
        {
            _firmwareVersion = await _readFirmwareProcessor.ExecuteCommandAsync(null, false);
            // Check result. If we have no firmware version, we cannot proceed. 
            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = 322 });
            }
            else
            {
                // Send command to read configuration data
                byte[] sendData = SmartSensorRequestFactory.BuildStartProcessed(FrameProcessedId.ConfigRead, 0x0000);
                await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);

                await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            }

            return _tagConfig;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // Config data total bytes are usually huge (around 400 bytes).
            // BLE packets is restricted to 20-23 bytes
            // When transfering data from devices to our application,
            // we need to collect those data until satisfied all data received
            _collector = new ByteArrayCollector(GetTagConfigSize(_firmwareVersion));
            // Each pass sends one request and waits for its notification, whose handler adds that
            // chunk, so the loop ends only when the collector holds the full firmware-specific
            // size.
            while (!_collector.IsComplete())
            {
                // The request carries the count of bytes received so far, cast to a byte; after
                // two 17-byte chunks it carries 34.
                byte[] sendData = SmartSensorRequestFactory.BuildRequestFrame(
                    0x02,
                    FrameProcessedId.ConfigRead,
                    (byte)_collector.GetRxCount(), 0x00, 0x00
                );

                await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnResponseAsync, this, 3);
            }

            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            // The first three bytes of each notification are dropped before collecting, so a
            // 20-byte packet adds 17 bytes of config.
            _collector.Collect(data.Skip(3).ToArray());
            if (_collector.IsComplete())
            {
                byte[] bytes = _collector.GetData();
                _tagConfig = BuildTagConfig(bytes, _firmwareVersion);
            }

            return Task.FromResult(false);
        }
    }
}
