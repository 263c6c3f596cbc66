/*
 * Base for authentication command processors, which answer to header command type 3.
 * HandleInvalidData checks each reply's subcommand and then its auth status and reason, both taken
 * from the second byte, and turns a NACK into an error event. GenerateNewAidAsync writes a
 * generate-AID request and registers OnAidGenerateAsync as the handler for the single notification
 * that answers it. That handler sends the decoded AID to listeners only on status zero, then calls
 * the DispatchSuccess hook so a subclass can continue its own sequence.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using Command = DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Constants.Auth.ResponseAuth;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base
{
    internal abstract class AuthProcessor<TInput, TOutput, TListener> : SmartSensorProcessor<TInput, TOutput, TListener>
        where TListener : IAuthenticateListener
    {
        public AuthProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override byte CommandType { get { return 3; } }

        /// <summary>
        /// Subcommand mismatch is checked first and stops processing. A NACK raises an error but
        /// still returns false, so the data handler runs on the reply anyway, unlike the LVDAU,
        /// maintenance and OTAU bases.
        /// </summary>
        protected override Boolean HandleInvalidData(byte[] data, byte expectedSubcommand)
        {
            var subCommand = SmartSensorDecoder.DecodeResponseSubcommandCommand(data[0]);
            if (subCommand != expectedSubcommand)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandMismatch));
                return true;
            }
            var status = SmartSensorDecoder.DecodeAuthStatus(data[1]);
            var reason = SmartSensorDecoder.DecodeAuthReason(data[1]);
            if (status == Command.StatusNack)
            {
                // A subclass override of HandleCommandError can absorb the error; listeners hear
                // of it only when that returns false.
                var commandError = ErrorAuth.From(reason);
                if (!HandleCommandError(commandError, data))
                    ThrowErrorEvents(commandError);
            }
            return false;
        }

        /// <summary>
        /// Notify AID to the listeners.
        /// </summary>
        /// <param name="rawAid"></param>
        protected void DispatchGeneratedAid(byte[] rawAid)
        {
            // A null raw AID is passed on as a null AID instead of being decoded.
            var aid = rawAid == null ? null : SmartSensorDecoder.DecodeAid(rawAid);
            Listeners.DispatchEvents(p => p.OnAidGenerated(aid));
        }

        /// <summary>
        /// Called after the AID response has been handled.
        /// </summary>
        protected virtual void DispatchSuccess()
        {

        }

        private Task<Boolean> OnAidGenerateAsync(byte[] data)
        {
            var status = SmartSensorDecoder.DecodeAuthStatus(data[0]);
            // Only status zero carries an AID; the bytes after the status byte are the raw AID.
            if (status == 0)
            {
                DispatchGeneratedAid(data.Skip(1).ToArray());
            }
            // Runs whatever the status, so subclasses go on even when no AID was dispatched.
            DispatchSuccess();
            return Task.FromResult(false);
        }

        protected async Task GenerateNewAidAsync()
        {
            var sendData = SmartSensorRequestFactory.BuildGenerateAid();
            // The reply is routed to OnAidGenerateAsync, with this processor passed as the
            // dispatcher.
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnAidGenerateAsync, this, 4);
        }
    }
}
