/*
 * Authenticates the connection by writing a 2-byte passkey to the authentication characteristic,
 * waiting two seconds, then reading that characteristic back. The read callback decodes the reply
 * with EdwinDecoder.BuildSecurityData and stores the outcome in _result, which ExecuteAsync
 * returns after the awaited read. A matching passkey hands the reply's AES key to listeners; a
 * mismatch, or a permission-denied failure, raises an Auth error through ThrowErrorEvents. A
 * sensor without the authentication characteristic counts as already authenticated.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class AuthenticateProcessor : EdwinProcessor<ushort, bool, IAuthenticateListener>
    {
        private bool _result;
        private ushort _passKey;

        public AuthenticateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            ExecuteOncePerConnection = true;
        }

        protected override async Task<bool> ExecuteAsync(ushort passKey)
        {
            if (await Transporter.FindCharacteristicAddressAsync(Characteristics.Authentication) == null)
            {
                // No authentication characteristic means there is nothing to check, so the call
                // reports success without writing.
                return true;
            }

            _passKey = passKey;
            var data = EdwinEncoder.EncodePasskey(_passKey);
            var writeResult = await Transporter.WriteToCharacteristicAsync(Characteristics.Authentication, data, null,
                this);
            if (writeResult)
            {
                await Task.Delay(TimeSpan.FromSeconds(2));
                await Transporter.ReadFromCharacteristicAsync(Characteristics.Authentication, OnDataReceivedAsync,
                    this);
            }

            // If the write fails, no read happens and the value stored earlier is returned, which
            // is false on a fresh instance.
            return _result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            var securityData = EdwinDecoder.BuildSecurityData(data);
            // A null decode gives a null PassKey, which never equals _passKey, so it counts as a
            // failure.
            _result = securityData?.PassKey == _passKey;
            if (_result)
            {
                Listeners.DispatchEvents(l => l.OnAuthenticateSuccess(securityData.AesKey));
            }
            else
            {
                ThrowAuthError();
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Permission denied is reported the same way as a passkey mismatch.
        /// </summary>
        protected override bool HandlePermissionDenied()
        {
            ThrowAuthError();
            return true;
        }

        private void ThrowAuthError()
        {
            ThrowErrorEvents(new EdwinError(EdwinErrorType.Auth));
        }
    }
}
