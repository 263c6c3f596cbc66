/*
 * Changes the sensor's pass key in two stages: it first authenticates with the old key through an
 * inner AuthenticateProcessor, then writes the encoded new key to the authentication
 * characteristic and reads it back to confirm it. The read callback checks against the stored
 * _request and sets the shared _result, so ExecuteAsync must store the request before the read
 * starts. Errors and failures from the inner processor reach this processor's listeners through
 * the IAuthenticateListener methods.
 */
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
    internal class AuthenticateResetProcessor : EdwinProcessor<EdwinChangePassKey, bool, IAuthenticateResetListener>,
        IAuthenticateListener
    {
        private readonly AuthenticateProcessor _authenticateProcessor;
        private bool _result;

        private EdwinChangePassKey _request;

        public AuthenticateResetProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _authenticateProcessor = new AuthenticateProcessor(transporter);
            // Registering this instance routes the inner processor's OnError and OnFail calls into
            // this processor's own error and fail events.
            _authenticateProcessor.RegisterListener(this);
        }

        protected override async Task<bool> ExecuteAsync(EdwinChangePassKey request)
        {
            _request = request;
            // Reset on each call, so a failed authentication or a rejected write returns false
            // rather than a previous run's result.
            _result = false;
            var authenticateResult = await _authenticateProcessor.ExecuteCommandAsync(request.OldPassKey, false);
            if (authenticateResult) //Authenticated successfully.
            {
                var newData = EdwinEncoder.EncodePasskey(request.NewPassKey);

                var permissionResult = await Transporter.WriteToCharacteristicAsync(
                    Characteristics.Authentication,
                    newData,
                    null,
                    this);

                if (permissionResult)
                    await Transporter.ReadFromCharacteristicAsync(Characteristics.Authentication, OnDataReceivedAsync,
                        this);
                else
                    ThrowErrorEvents(new EdwinError(EdwinErrorType.Permission));
            }

            return _result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            var securityData = EdwinDecoder.BuildSecurityData(data);

            // Success means the key read back equals the requested new key; securityData is only
            // dereferenced on that branch.
            _result = securityData?.PassKey == _request.NewPassKey;

            if (_result)
                Listeners.DispatchEvents(p => p.OnAuthenticateResetSuccess(securityData.AesKey));
            else
                ThrowErrorEvents(new EdwinError(EdwinErrorType.Auth));

            return Task.FromResult(false);
        }

        /// <summary>
        /// Success of the intermediate authentication dispatches nothing; only the read-back in
        /// OnDataReceivedAsync reports success for the reset.
        /// </summary>
        public void OnAuthenticateSuccess(byte[] aesKey)
        {
        }

        public void OnError(EdwinError error)
        {
            ThrowErrorEvents(error);
        }

        public void OnFail(System.Exception exception)
        {
            ThrowFailEvents(exception);
        }
    }
}
