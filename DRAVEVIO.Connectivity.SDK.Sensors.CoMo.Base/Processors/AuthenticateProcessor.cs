/*
 * Authenticates the client on a CoMo sensor over Bluetooth. The passkey is turned into an
 * authenticate request, which is written to the authenticate characteristic in MTU-sized packets;
 * notification packets are then received until a header marks end of transmission. Each received
 * payload goes into a 39-byte collector, and once it is full the bytes are decoded into a passkey
 * reply. A reply of 1 dispatches success to listeners, while anything else raises an Auth error
 * event. The collector, writer and sequence number are shared between the write loop and the
 * receive callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Writers;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Defines the <see cref="AuthenticateProcessor" />.
    /// </summary>
    internal class AuthenticateProcessor : CoMoProcessor<string, bool, IAuthenticateListener>
    {
        /// <summary>
        /// Substituted when the caller passes a null or empty passkey.
        /// </summary>
        private const string DefaultDevPasskey = "<default-dev-passkey>";

        private CoMoPasskey _passkeyResponse;

        private CoMoWriter _writer;
        private ByteArrayCollector _collector;

        /// <summary>
        /// Expected sequence number of the next received header, cycling 0 to 3 through
        /// CoMoSensorUtils.
        /// </summary>
        private int _sequenceNumber = 0;

        public AuthenticateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            ExecuteOncePerConnection = true;
        }

        /// <summary>
        /// Authenticate the client on the sensor with the provided passkey.
        /// If the method is setup to not be executed only once this will
        /// return always true.
        /// </summary>
        protected override async Task<bool> ExecuteAsync(string passkey)
        {
            if (string.IsNullOrEmpty(passkey))
            {
                passkey = DefaultDevPasskey;
            }

            var sendData = CoMoRequestFactory.BuildAuthenticateRequest(passkey);

            // Both are rebuilt on every execution: the collector expects exactly 39 reply bytes,
            // and the writer slices the request to the connection MTU.
            _collector = new ByteArrayCollector(39);
            _writer = new CoMoWriter(sendData, Transporter.ConnectionMTU);

            // Start full write routine (write until done, then listen)
            await Transporter.WriteWithActionAndListenUntilCompleteAsync(
                Addresses.AuthenticateAddress,
                async () =>
                {
                    while (!_writer.IsComplete())
                    {
                        await WritePacketAsync();
                    }
                },
                OnDataReceivedAsync,
                this);

            var isSuccess = _passkeyResponse.SensorReply == 1;

            if (isSuccess)
            {
                Listeners.DispatchEvents(p => p.OnAuthenticateSuccess());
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

            HandleHeaderErrors(header, _sequenceNumber, _collector.IsComplete());

            CoMoSensorUtils.IncrementSequenceNumber(ref _sequenceNumber);

            // Returning false on an end-of-transmission header stops the listen loop, while true
            // keeps it waiting for more packets.
            return Task.FromResult(!CoMoDecoder.IsEot(header));
        }

        private async Task WritePacketAsync()
        {
            var sendData = CoMoRequestFactory.BuildReadRequest(_writer);

            await Transporter.WriteToCharacteristicAsync(Addresses.AuthenticateAddress.WriteAddress, sendData);

            // Advances the writer past the bytes just sent, so IsComplete eventually ends the loop
            // in ExecuteAsync.
            _writer.AddTxByteCount(_writer.GetNextTxByteCount());
        }
    }
}
