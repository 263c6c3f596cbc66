/*
 * Writes a battery matrix configuration to a CoMo sensor over Bluetooth after checking the
 * sensor's firmware. ExecuteAsync reads the firmware version and, only for 5.3.3 or later, encodes
 * the config and sends it in packets sized by the connection MTU while listening on the
 * operational config address. Each response payload goes into a collector, and its header is
 * checked against a running sequence number. Listening continues until a header marks end of
 * transmission. Success is dispatched to listeners and returns true, while older firmware raises
 * FeatureNotSupported and returns false.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    internal class WriteBatteryMatrixConfigurationProcessor : CoMoProcessor<CoMoBatteryMatrixConfig, bool, IWriteBatteryMatrixConfigurationListener>
    {
        private readonly ReadFirmwareProcessor _firmwareProcessor;

        /// <summary>
        /// Sequence number expected in the next response header, incremented once per received
        /// packet and not reset by ExecuteAsync.
        /// </summary>
        private int _sequenceNumber = 0;

        private CoMoWriter _writer;
        private ByteArrayCollector _collector;

        public WriteBatteryMatrixConfigurationProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _firmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<bool> ExecuteAsync(CoMoBatteryMatrixConfig data)
        {
            string firmware = await _firmwareProcessor.ExecuteCommandAsync(null, false);

            if (string.IsNullOrEmpty(firmware))
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FirmwareVersionCouldNotBeRead));
            }

            if (firmware.ToVersion() >= "5.3.3".ToVersion())
            {
                byte[] configBytes = CoMoEncoder.EncodeBatteryMatrixConfig(data);

                // Recreated on each call so progress from an earlier write does not carry over.
                _writer = new CoMoWriter(configBytes, Transporter.ConnectionMTU);
                _collector = new ByteArrayCollector(80);

                await Transporter.WriteWithActionAndListenUntilCompleteAsync(
                    Addresses.OperationalConfigAddress,
                    async () => { while (!_writer.IsComplete()) await WritePacketAsync(); },
                    OnDataReceivedAsync,
                    this);

                Listeners.DispatchEvents(p => p.OnBatteryConfigurationWriteSuccess());
                return true;
            }
            else
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.FeatureNotSupported));
                return false;
            }
        }

        private async Task WritePacketAsync()
        {
            byte[] sendData = CoMoRequestFactory.BuildWriteRequest(_writer, (byte)RequestCommand.WriteBatteryMatrixConfiguration, 0);

            await Transporter.WriteToCharacteristicAsync(Addresses.OperationalConfigAddress.WriteAddress, sendData);
            // Advancing the writer after each write makes the next request cover the following
            // chunk until IsComplete ends the send loop.
            _writer.AddTxByteCount(_writer.GetNextTxByteCount());
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());

            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);
            // Returning false on an end-of-transmission header stops the listen.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
