/*
 * Reads the sensor's damage report as a sequence of numbered notification chunks. ExecuteAsync
 * clears earlier state, sends the start request, listens until OnResponseAsync stops asking for
 * more, and then writes a stop request. OnResponseAsync builds a DamageReportCollector from the
 * chunk with index 0 and appends each chunk whose index equals the count collected so far. Once
 * the collector is complete, it decodes the report. HandleCommandError turns the NoDamageReport
 * error into an empty report, so that case does not end as a mismatch error.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Utils.Binary;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Collectors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using AsyncOperation = System.Object;
using TResult = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models.SmartSensorDamageReport;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class DamageReportProcessor : MaintenanceProcessor<AsyncOperation, TResult, IDamageReportListener>
    {
        /// <summary>
        /// Stays null unless decoding finished or NoDamageReport was received; ExecuteAsync treats
        /// null as a CommandMismatch error.
        /// </summary>
        private SmartSensorDamageReport _damageReport;
        private DamageReportCollector _collector;

        public DamageReportProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<TResult> ExecuteAsync(object data)
        {
            // Both fields are reset so a report or collector from an earlier run cannot satisfy
            // this one.
            _damageReport = null;
            _collector = null;
            var sendData = SmartSensorRequestFactory.BuildStartDamageReport();
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(sendData, OnResponseAsync, this, 4);
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());

            if (_damageReport == null)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandMismatch));
            }
            else
            {
                if (_damageReport.DamageReport.Any())
                    Listeners.DispatchEvents(p => p.OnDamage(_damageReport));
                else
                    Listeners.DispatchEvents(p => p.OnNoDamage());
            }

            return _damageReport;
        }

        private Task<bool> OnResponseAsync(byte[] data)
        {
            using (var reader = new BinaryReaderExt(data))
            {
                // The low five bits of the first byte form the reason passed to Collect, e.g. 0x23
                // gives 3.
                var reason = (byte) (reader.ReadByte() & 0x1F);
                var index = reader.ReadUInt16();
                // Index 0 opens a report: it carries an extra Int16 total, a negative total stops
                // listening, and the reason is reduced by 2 for this first chunk.
                if (index == 0)
                {
                    var total = reader.ReadInt16();
                    if (total < 0)
                    {
                        return Task.FromResult(false);
                    }

                    _collector = new DamageReportCollector(total);
                    reason -= 2;
                }

                // A chunk that arrives before any index-0 chunk has no collector to join and stops
                // listening.
                if (_collector == null)
                {
                    return Task.FromResult(false);
                }

                // Chunks must arrive in order: with 3 chunks collected, only index 3 is accepted,
                // and a gap or repeat stops listening without a report.
                if (index == _collector.GetCollectCount())
                {
                    _collector.Collect(reader.ReadBytes(data.Length), reason);
                }
                else
                {
                    return Task.FromResult(false);
                }

                if (_collector.IsComplete())
                {
                    // The report is decoded from the collected bytes together with the number of
                    // chunks collected.
                    _damageReport = SmartSensorDecoder.BuildDamageReport(_collector.GetData(), _collector.GetCollectCount());
                    return Task.FromResult(false);
                }
            }

            // True is returned only when a chunk was accepted and more are expected; every other
            // path returns false.
            return Task.FromResult(true);
        }

        protected override bool HandleCommandError(CommandError commandError, byte[] data)
        {
            // For NoDamageReport an empty report is stored, so ExecuteAsync does not raise
            // CommandMismatch; true is returned only for this error code.
            if (commandError.Code == (byte) Errors.ErrorMaintenance.NoDamageReport)
            {
                _damageReport = new SmartSensorDamageReport();
                return true;
            }

            return false;
        }
    }
}
