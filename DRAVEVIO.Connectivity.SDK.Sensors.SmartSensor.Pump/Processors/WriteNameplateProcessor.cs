/*
 * Writes a nameplate to the pump sensor and reports success to listeners. ExecuteAsync gets the
 * firmware version, encodes the nameplate into raw bytes, wraps them in a NameplateWriter and
 * sends a start command. When the first notification arrives, OnResponseAsync sends the bytes in
 * consecutive chunks and advances the writer after each send. Once the writer is complete,
 * OnDoneAsync sends the stop command, sets the result to true and fires OnNameplateWriteSuccess.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils;


namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    internal class WriteNameplateProcessor : LvdauProcessor<PumpSensorNameplateWriteRequest, bool, IWriteNameplateListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;

        /// <summary>
        /// On a new instance this stays false unless OnDoneAsync runs, which is how the caller can
        /// tell a write did not finish.
        /// </summary>
        private bool _result;
        private NameplateWriter _writer;

        public WriteNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(PumpSensorNameplateWriteRequest request)
        {
            var firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();

            if (firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = SensorCommandsError.BadFirmwareVersion });
                return _result;
            }

            // The encoding depends on the firmware version, and the writer uses the same version
            // to find the total nameplate size.
            byte[] raw = PumpSensorEncoder.EncodeWriteNameplateRaw(request.NameplateModel, firmwareVersion);
            _writer = new NameplateWriter(raw, firmwareVersion);

            var sendData = SmartSensorRequestFactory.BuildStartProcessed((byte)Lvdau.WriteNameplateData, 0);
            // Only the first notification is handled; the chunks after it are written without
            // waiting for a reply to each one.
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnRequestAsync, this, 2);
            return _result;
        }

        private async Task<bool> OnRequestAsync(byte[] data)
        {
            await OnResponseAsync();
            // Returning false stops listening once every chunk and the stop command have been
            // sent.
            return false;
        }

        /// <summary>
        /// Calls itself once per chunk until the writer reports complete, with one last pass that
        /// runs OnDoneAsync.
        /// </summary>
        private async Task OnResponseAsync()
        {
            if (_writer.IsComplete())
            {
                await OnDoneAsync();
            }
            else
            {
                // The frame is built from the writer as it stands before this chunk is counted.
                byte[] sendData = PumpSensorRequestFactory.BuildWriteNameplateRequest(_writer);
                await Transporter.WriteAsync(sendData);

                // Example: with a 100-byte nameplate the count goes 0, 16, and so on up to 96. At
                // 96 the next step is 4, which brings it to 100 and completes the write.
                _writer.AddTxByteCount(_writer.GetNextTxByteCount());

                await OnResponseAsync();
            }
        }

        private async Task OnDoneAsync()
        {
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            _result = true;
            Listeners.DispatchEvents(p => p.OnNameplateWriteSuccess());
        }
    }
}
