/*
 * Base for LVDAU command processors, which answer to header command type 1. Its HandleInvalidData
 * rejects a reply whose subcommand is the invalid-command value and maps the byte after it through
 * ErrorLvdau. It also rejects, as CommandMismatch, any other subcommand that differs from the
 * expected one. Returning true makes the shared dispatch stop before the data handler runs.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.ResponseHeaders;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base
{
    internal abstract class LvdauProcessor<TInput, TOutput, TListener> : SmartSensorProcessor<TInput, TOutput, TListener>
        where TListener : ISmartSensorProcessorListener
    {
        public LvdauProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }
        /// <summary>
        /// The invalid-command test must come first; otherwise every error reply would be reported
        /// as a plain mismatch and its error code lost.
        /// </summary>
        protected override Boolean HandleInvalidData(byte[] data, byte expectedSubcommand)
        {
            var subCommand = SmartSensorDecoder.DecodeResponseSubcommandCommand(data[0]);
            if (subCommand == ResponseSubcommand.InvalidCommand)
            {
                var commandError = ErrorLvdau.From(data[1]);
                // A subclass may absorb the error in HandleCommandError; only an unhandled one
                // reaches listeners.
                if (!HandleCommandError(commandError, data))
                    ThrowErrorEvents(commandError);

                return true;
            }

            if (subCommand != expectedSubcommand)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandMismatch));
                return true;
            }
            return false;
        }

        protected override byte CommandType { get { return 1; } }
    }
}
