using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Sets a new passkey. It succeeds only when the decoded reply equals the change-passkey
    /// success code; anything else raises an Auth error.
    /// </summary>
    internal class AuthenticateResetProcessor : CoMoProcessor<string, bool, IAuthenticateResetListener>
    {
        private CoMoPasskey _passkeyResponse;
        private ByteArrayCollector _collector;
        private int _sequenceNumber;

        public AuthenticateResetProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(string newPasskey)
        {
            // A new collector per run, sized for 39 bytes, keeps a retry from appending to an
            // earlier reply.
            _collector = new ByteArrayCollector(39);
            var sendData = CoMoRequestFactory.BuildAuthenticateResetRequest(newPasskey);

            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.AuthenticateAddress, sendData, OnDataReceivedAsync, this);

            // If the reply never completed, the response stays null and counts as failure.
            var isSuccess = _passkeyResponse?.SensorReply == PasskeyParameters.SensorReplyChangePasskeySuccess;
            if (isSuccess)
            {
                Listeners.DispatchEvents(p => p.OnAuthenticateResetSuccess());
            }
            else
            {
                ThrowErrorEvents(new CoMoError(CoMoErrorType.Auth));
            }

            return isSuccess;
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            _collector.Collect(payload);

            if (_collector.IsComplete())
            {
                _passkeyResponse = CoMoDecoder.GetAuthenticationResult(_collector.GetData());
            }

            // The sequence is compared before it is incremented. isComplete reflects this chunk,
            // so the EOT flag must appear exactly on the chunk that fills the collector.
            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());
            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            // Returning true keeps listening, and the EOT header flag ends the exchange.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }
    }
}
