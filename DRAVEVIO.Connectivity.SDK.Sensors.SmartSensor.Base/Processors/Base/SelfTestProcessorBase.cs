/*
 * Runs a sensor self-test and returns the parsed result. It takes the firmware version from the
 * request or reads it from the device, sizes a collector for that version, sends a start command
 * and feeds notification packets to OnResponseAsync in sequence order until the collector is
 * complete. The subclass hooks choose the expected size and build the result from the joined
 * bytes. After listening ends, a stop command is written and listeners get either the result or an
 * error event. _result, _collector and _firmwareVersion are shared with the callback, so
 * ExecuteAsync sets them before writing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base
{
    internal abstract class SelfTestProcessorBase : MaintenanceProcessor<SmartSensorSelfTestRequest, SmartSensorSelfTest, ISelfTestListener>
    {
        private readonly ReadFirmwareProcessor _readFirmwareProcessor;

        private SmartSensorSelfTest _result = null;
        private SelfTestCollector _collector;
        private string _firmwareVersion;

        public SelfTestProcessorBase(BluetoothTransporter transporter) : base(transporter)
        {
            _readFirmwareProcessor = new ReadFirmwareProcessor(transporter);
        }

        protected abstract SmartSensorSelfTest BuildSelfTest(byte[] data, string firmwareVersion);
        protected abstract int GetSelfTestSize(string fw);

        protected override async Task<SmartSensorSelfTest> ExecuteAsync(SmartSensorSelfTestRequest request)
        {
            // A null request or a NewTest that is not true both give type 0.
            var type = request?.NewTest == true ? (byte)1 : (byte)0;

            // The device read runs only when the request or its FirmwareVersion is null.
            _firmwareVersion = request?.FirmwareVersion ?? await _readFirmwareProcessor.ExecuteCommandAsync(null, false);
            if (_firmwareVersion == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.Lvdau) { Code = 322 });
                return _result;
            }

            // Clearing the result stops a result left by an earlier run from being dispatched when
            // this run completes nothing.
            _result = null;
            _collector = new SelfTestCollector(GetSelfTestSize(_firmwareVersion));

            var sendData = SmartSensorRequestFactory.BuildStartSelfTest(type);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnResponseAsync, this, 4);
            // The stop is written whether or not collection completed.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            if (_result != null)
            {
                Listeners.DispatchEvents(p => p.OnSelfTestComplete(_result));
            }
            else
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandMismatch));
            }
            return _result;
        }

        /// <summary>
        /// Returns true only while more packets are expected, and false once the data is complete
        /// or a packet arrives out of sequence.
        /// </summary>
        private Task<bool> OnResponseAsync(byte[] data)
        {
            // Keeps the low five bits of the first byte and passes them to the collector.
            var flags = (byte)(data[0] & 31);
            var sequenceNumber = SmartSensorDecoder.DecodeSequenceNumber(data);
            // A packet is accepted only when its sequence number equals the count collected so
            // far: after two packets, only number 2 is taken, and a gap or repeat ends the
            // exchange. The first three bytes are dropped before collecting.
            if (sequenceNumber == _collector.GetCollectCount())
                _collector.Collect(data.Skip(3).ToArray(), flags);
            else
                return Task.FromResult(false);

            if (_collector.IsComplete())
            {
                var selfTestData = _collector.GetData();
                _result = BuildSelfTest(selfTestData, _firmwareVersion);

                return Task.FromResult(false);
            }

            return Task.FromResult(true);
        }
    }
}
