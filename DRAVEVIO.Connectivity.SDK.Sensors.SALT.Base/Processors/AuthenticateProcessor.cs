/*
 * Authenticates with the sensor using a PIN. ExecuteAsync first subscribes to the credit
 * characteristic, then runs GrantCreditIfNeededAsync, then hands the PIN to a SendPinProcessor on
 * the same transporter. Each step is awaited before the next one starts. The outcome of the PIN
 * exchange is stored in _result, which is what ExecuteAsync returns. Listeners receive
 * OnAuthenticateSuccess only when that outcome is true.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors
{
    internal class AuthenticateProcessor : SALTProcessor<string, bool, IAuthenticateListener>
    {
        /// <summary>
        /// Written by SendPinAsync and read back by ExecuteAsync, so it keeps the last attempt's
        /// value until the next run overwrites it.
        /// </summary>
        private bool _result;

        public AuthenticateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            // Set in the constructor so the base class sees the once-per-connection flag before
            // any execution.
            ExecuteOncePerConnection = true;
        }

        protected override async Task<bool> ExecuteAsync(string pin)
        {
            await SubscribeCreditCharacteristicAsync();
            await GrantCreditIfNeededAsync();

            await SendPinAsync(pin);

            return _result;
        }

        #region Private methods

        private Task SubscribeCreditCharacteristicAsync()
        {
            // Passes -1 ms as the timeout, the .NET convention for an infinite timeout.
            return Transporter.StartListenCharacteristicAsync(Addresses.ReceiveCreditsAddress, OnCreditGrantedAsync, TimeSpan.FromMilliseconds(-1));
        }

        private Task<bool> OnCreditGrantedAsync(byte[] data)
        {
            // The notification content is ignored; every credit notification yields true.
            return Task.FromResult(true);
        }

        private async Task SendPinAsync(string pin)
        {
            var sendPinProcessor = new SendPinProcessor(Transporter);

            _result = await sendPinProcessor.ExecuteCommandAsync(pin);

            // A failed PIN dispatches nothing here; the caller sees only the false return value.
            if (_result)
                Listeners.DispatchEvents(p => p.OnAuthenticateSuccess());
        }

        #endregion
    }
}
