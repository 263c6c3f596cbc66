/*
 * Changes the sensor password. ExecuteAsync stores the request, writes a stop request, then writes
 * the change-password request built from the old and new passwords. The single notification reply
 * goes to OnOperationEndAsync, which does not inspect the reply bytes. Only the stored NewPassword
 * decides whether a null Aid and success are dispatched or a new Aid is generated.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using AsyncOperation = System.Boolean;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors
{
    internal class AuthenticateResetProcessor : AuthProcessor<AuthenticateResetRequest, AsyncOperation,
        IAuthenticateResetListener>
    {
        /// <summary>
        /// Kept so the reply handler can read NewPassword after the request has been sent.
        /// </summary>
        private AuthenticateResetRequest _request;

        public AuthenticateResetProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(AuthenticateResetRequest request)
        {
            _request = request;

            var sendData = SmartSensorRequestFactory.BuildAuthChangePassword(request.OldPassword,
                request.NewPassword);

            // The stop request is awaited before the change-password request is written and
            // listened to.
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnOperationEndAsync, this, 4);

            return true;
        }

        private async Task<bool> OnOperationEndAsync(byte[] data)
        {
            // A new password of 0 dispatches a null Aid and then success, e.g. a change from 1234
            // to 0; any other new password awaits GenerateNewAidAsync.
            if (_request.NewPassword == 0)
            {
                DispatchGeneratedAid(null);
                DispatchSuccess();
            }
            else
            {
                await GenerateNewAidAsync();
            }

            // Returns false on every path, whatever the reply contains.
            return false;
        }

        protected override void DispatchSuccess()
        {
            Listeners.DispatchEvents(p => p.OnAuthenticateResetSuccess());
        }
    }
}
