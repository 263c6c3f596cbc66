/*
 * Reads the pump sensor's nameplate over Bluetooth and reports it to listeners. ExecuteAsync gets
 * the firmware version from the request or, if it is absent, from the sensor, then sends a start
 * command. The first notification runs OnReadyAsync, which sizes a byte collector for that
 * firmware and requests the data frames. OnResponseAsync adds each frame's payload until the
 * collector is full and then decodes the nameplate. If the sensor answers with error code 312 or
 * 309, HandleCommandError puts in a placeholder nameplate marked NoNameplateSet, and ExecuteAsync
 * then fires OnNoNameplateSet instead of OnNameplateRead.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Utils;


namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Pump.Processors
{
    internal class ReadNameplateProcessor : LvdauProcessor<PumpSensorNameplateReadRequest, PumpSensorNameplate, IReadNameplateListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;

        /// <summary>
        /// Set by HandleCommandError when the sensor reports no stored nameplate; it decides which
        /// listener event ExecuteAsync fires.
        /// </summary>
        private bool _noNameplateSet;
        private PumpSensorNameplate _nameplate;
        private ByteArrayCollector _collector;
        private string _firmwareVersion;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected override async Task<PumpSensorNameplate> ExecuteAsync(PumpSensorNameplateReadRequest request)
        {
            // The sensor is asked for its firmware only when the request carries none; the version
            // later sets the nameplate size and the decoding layout.
            _firmwareVersion = request.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync();

            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = SensorCommandsError.BadFirmwareVersion });
                // On a new instance _nameplate is still null here, so the caller gets null along
                // with the error event.
                return _nameplate;
            }

            var sendData = SmartSensorRequestFactory.BuildStartProcessed((byte)Lvdau.ReadNameplateData, 0);
            // OnReadyAsync awaits the whole frame transfer before it returns, so once it has run,
            // _nameplate holds the decoded result.
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 5);


            // If no frame sequence completed and no handled error code arrived, _nameplate is
            // still null and no listener event is sent.
            if (_nameplate != null)
            {
                if (_noNameplateSet)
                    Listeners.DispatchEvents(p => p.OnNoNameplateSet(_nameplate));
                else
                    Listeners.DispatchEvents(p => p.OnNameplateRead(_nameplate));
            }

            return _nameplate;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // The expected byte count depends on the firmware version, so the collector can be
            // sized only after _firmwareVersion is resolved.
            _collector = new ByteArrayCollector(SensorParameters.GetNameplateSize(_firmwareVersion));

            var sendData = SmartSensorRequestFactory.BuildRequestFrame(0x02, (byte)Lvdau.ReadNameplateData);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnResponseAsync, this, 3);

            // Returning false stops listening for more ready notifications, because the data has
            // already arrived through OnResponseAsync.
            return false;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            // Payloads are appended in arrival order; unlike the trend readers, this reader checks
            // no sequence number.
            _collector.Collect(data.Skip(3).ToArray()); // Data starts on the 4th byte (3rd index)

            if (_collector.IsComplete())
            {
                var receivedData = _collector.GetData();
                _nameplate = PumpSensorDecoder.BuildNameplate(receivedData, _firmwareVersion);
                // Returning false ends the frame loop once the nameplate is decoded; returning
                // true below asks for the next frame.
                return Task.FromResult(false);
            }
            return Task.FromResult(true);
        }

        protected override bool HandleCommandError(CommandError commandError, byte[] data)
        {
            // Codes 312 and 309 are taken to mean the sensor has no nameplate: returning true
            // marks the error as handled and a placeholder is produced. Any other code returns
            // false and is left to the base class.
            if (commandError.Code == 312 || commandError.Code == 309)
            {
                _noNameplateSet = true;
                _nameplate = new PumpSensorNameplate { NoNameplateSet = true };
                return true;
            }
            return false;
        }
    }
}
