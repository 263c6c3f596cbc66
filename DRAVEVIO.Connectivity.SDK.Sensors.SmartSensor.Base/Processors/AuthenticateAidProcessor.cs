/*
 * Authenticates the connection with the sensor using a Base64 AID string, and falls back to PIN
 * authentication when no AID is given or the sensor rejects it. With an AID, the bytes are decoded
 * and a stop request is written. The verify request is then sent, and the single notification that
 * answers it goes to OnReadyAsync. ExecuteAuthenticatePinAsync runs a one-task flow around
 * AuthenticatePinProcessor and, on its success, raises this processor's own AID success event, so
 * listeners get OnAuthenticateAidSuccess on either path. The processor is set to run once per
 * connection.
 */
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Errors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    /// <summary>
    /// Processor responsible for authenticating the AID with the sensor.
    /// </summary>
    internal class AuthenticateAidProcessor : AuthProcessor<string, bool, IAuthenticateAidListener>
    {
        public AuthenticateAidProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            ExecuteOncePerConnection = true;
        }

        /// <summary>
        /// Always returns true; the outcome reaches callers only through listener events.
        /// </summary>
        override protected async Task<bool> ExecuteAsync(string aid = null)
        {
            if (!string.IsNullOrEmpty(aid))
            {
                var sendData = SmartSensorRequestFactory.BuildVerifyAid(SmartSensorEncoder.DecodeAid(aid));
                await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
                await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 4);
            }
            else
            {
                await ExecuteAuthenticatePinAsync();
            }

            return true;
        }

        async private Task ExecuteAuthenticatePinAsync()
        {
            var flow = ProcessorFlow.Create(new IFlowTask[] {
                ProcessorTask.New(new AuthenticatePinProcessor(Transporter))
                    .OnSuccess((r) => DispatchSuccess())
            });

            await flow.InvokeAsync();
        }

        async private Task<bool> OnReadyAsync(byte[] data)
        {
            // Status is the top bit of the first notification byte: 0x05 gives 0 (success), 0x85
            // gives 1.
            var status = SmartSensorDecoder.DecodeAuthStatus(data[0]);
            if (status == 0)
            {
                DispatchSuccess();
            }
            else
            {
                // A rejected AID is reported to listeners as a null generated AID before the PIN
                // fallback runs.
                DispatchGeneratedAid(null);

                await ExecuteAuthenticatePinAsync();
            }

            return false;
        }

        override protected void DispatchSuccess()
        {
            Listeners.DispatchEvents(p => p.OnAuthenticateAidSuccess());
        }

        override protected bool HandleCommandError(CommandError commandError, byte[] data)
        {
            if (commandError == ErrorAuth.From(1))
            {
                return true;
            }

            return false;
        }
    }
}
