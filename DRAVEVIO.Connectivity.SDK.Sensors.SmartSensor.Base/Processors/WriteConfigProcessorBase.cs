/*
 * Writes a tag configuration to the sensor. It reads the firmware version through a separate
 * processor and lets the subclass encode the config for that version. It then sends a start
 * request and, when the notification arrives, sends write requests until the encoded bytes are
 * used up, and finally sends stop.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal abstract class WriteConfigProcessorBase : Base.LvdauProcessor<SmartSensorTagConfig, bool, IWriteConfigListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;
        private ConfigWriter _configWriter;

        public WriteConfigProcessorBase(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected abstract byte[] EncodeWriteTagConfig(SmartSensorTagConfig config, string firmwareVersion);

        protected override async Task<bool> ExecuteAsync(SmartSensorTagConfig config)
        {
            string firmwareVersion = await _readFirmwareProcessor.ExecuteCommandAsync();
            // Without a version no encoding is attempted; an error event is raised and the method
            // still returns true.
            if (firmwareVersion == null)
            {
                ThrowErrorEvents(new Models.CommandError(CommandErrorType.Lvdau) { Code = 322 });
                return true;
            }

            var configBytes = EncodeWriteTagConfig(config, firmwareVersion);
            // This must be assigned before the listening write below, because OnRequestAsync reads
            // it when the notification arrives.
            _configWriter = new ConfigWriter(configBytes);

            var sendData = SmartSensorRequestFactory.BuildStartProcessed((byte)9, 0);
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnRequestAsync, this, 2);
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            return true;
        }

        private async Task<bool> OnRequestAsync(byte[] data)
        {
            // The loop ends only when IsComplete reports true, so each BuildWriteConfigRequest
            // call has to advance the writer.
            while (!_configWriter.IsComplete())
            {
                var sendData = SmartSensorRequestFactory.BuildWriteConfigRequest(_configWriter);
                await Transporter.WriteAsync(sendData);
            }
            return false;
        }
    }
}
