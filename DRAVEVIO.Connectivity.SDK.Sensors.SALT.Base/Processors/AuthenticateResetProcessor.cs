/*
 * Sets a new PIN on the sensor. ExecuteAsync builds a SetPin request with SALTRequestFactory and
 * writes it to the full transmit-data characteristic. It then listens for notifications through
 * OnSetPinResponseAsync until the transporter call returns. At that point listeners get
 * OnAuthenticateResetSuccess and the method returns true. A reply other than Ack is reported
 * through ThrowErrorEvents inside the callback.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class AuthenticateResetProcessor : SALTProcessor<string, bool, IAuthenticateResetListener>
    {
        public AuthenticateResetProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(string newPin)
        {
            byte[] setPinRequest = SALTRequestFactory.BuildPinRequest(SALTPinStatus.SetPin, newPin);

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress,
                                                                      setPinRequest,
                                                                      OnSetPinResponseAsync,
                                                                      this);
            // Reached only if the write-and-listen call returns rather than throws; the callback's
            // result is not inspected here.
            Listeners.DispatchEvents(p => p.OnAuthenticateResetSuccess());
            return true;
        }

        #region Private methods

        private Task<bool> OnSetPinResponseAsync(SALTHeaderCommand command, string completeData)
        {
            if (command != SALTHeaderCommand.Ack)
                ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));

            // Returns false for Ack and non-Ack alike. PurgeProcessor, by contrast, returns true
            // while it still expects further status notifications.
            return Task.FromResult(false);
        }

        #endregion
    }
}
