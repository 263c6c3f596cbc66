/*
 * Verifies a pin with the sensor over Bluetooth. ExecuteAsync writes a stop request, then the
 * verify-password request, and passes the single notification that answers it to OnReadyAsync. The
 * pin is kept in a field between those two steps. OnReadyAsync then dispatches an Aid taken from
 * the reply, dispatches a null Aid, or calls GenerateNewAidAsync.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using AsyncOperation = System.Boolean;
using TRequest = System.Int16;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class AuthenticatePinProcessor : AuthProcessor<TRequest, AsyncOperation, IAuthenticatePinListener>
    {
        /// <summary>
        /// Pin from the latest ExecuteAsync call; OnReadyAsync reads it because the notification
        /// callback receives only the reply bytes.
        /// </summary>
        private short _pin;

        public AuthenticatePinProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            ExecuteOncePerConnection = true;
        }

        protected override async Task<bool> ExecuteAsync(short pin = 0)
        {
            _pin = pin;
            var sendData = SmartSensorRequestFactory.BuildAuthVerifyPassword(pin);

            // The stop request is awaited before the verify request is written, so the reply
            // listener is set up only after the stop has been sent.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 4);

            // The authentication outcome reaches callers through DispatchGeneratedAid and
            // DispatchSuccess, not through this value.
            return true;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // The first reply byte carries the reason; when it equals AckReasonAid, the bytes
            // after it are the Aid, e.g. a 5-byte reply yields a 4-byte Aid.
            var reason = SmartSensorDecoder.DecodeAuthReason(data[0]);
            if (reason == (byte) Constants.Auth.ResponseAuth.AckReasonAid)
            {
                DispatchGeneratedAid(data.Skip(1).ToArray());
                DispatchSuccess();
            }
            else
            {
                // Without an Aid in the reply, a pin of 0 (also the default argument) ends with a
                // null Aid and success; any other pin awaits GenerateNewAidAsync instead.
                if (_pin == 0)
                {
                    DispatchGeneratedAid(null);
                    DispatchSuccess();
                }
                else
                {
                    await GenerateNewAidAsync();
                }
            }

            return false;
        }

        protected override void DispatchSuccess()
        {
            Listeners.DispatchEvents(p => p.OnAuthenticatePinSuccess());
        }
    }
}
