using System.Threading.Tasks;
using BluetoothTransporter = DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth.BluetoothTransporter;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base
{
    /// <summary>
    /// Base of the SALT processors. It is also the dispatcher that joins a frame split across
    /// notifications. _response holds the partial frame per processor instance.
    /// </summary>
    internal abstract class SALTProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, SALTError>, IDataReceivedDispatcher
        where TListener : ISALTProcessorListener
    {
        /// <summary>
        /// Credits are kept in the connection's Data, so all processors on one connection share the
        /// count and it outlasts any processor.
        /// </summary>
        private const string CreditsKey = "SALTCredits";
        /// <summary>
        /// 0x20 is 32 credits at most. A top-up happens once 8 (0x08) or fewer remain.
        /// </summary>
        private const byte MaxCredits = 0x20;
        private const byte MinCredits = 0x08;

        private string _response;

        protected SALTProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Joins the notifications of one frame, checks its header and hands its command and data to the handler.
        /// </summary>
        public async Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler)
        {
            // Every notification uses one credit before it is parsed, even if the frame later
            // proves invalid.
            await ConsumeCreditAsync();

            // Appending to a null string gives the chunk itself, so the first chunk after a reset
            // starts a new frame.
            _response += SALTDecoder.GetString(data);

            // A wrong prefix drops the buffered data and raises InvalidResponse.
            if (SALTDecoder.GetHeaderPrefix(_response) != SensorConstants.HeaderPrefix)
            {
                _response = null;
                ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));
            }

            // The frame is complete once its data, starting at CompleteDataIndex and spanning
            // completeLength characters, has fully arrived. Returning true keeps listening for
            // more.
            int completeLength = SALTDecoder.GetCompleteLength(_response);
            if (_response.Length < SensorConstants.CompleteDataIndex + completeLength)
                return true;

            SALTHeaderCommand command = SALTDecoder.GetHeaderCommand(_response);
            string completeData = SALTDecoder.GetCompleteData(_response, completeLength);
            // Cleared before the handler runs, so the next notification starts a new frame even if
            // the handler throws.
            _response = null;

            // A Blocked PIN reports the block time to listeners, then an Auth error. RequestPin
            // raises only the Auth error. Any other status raises nothing, and every PIN frame
            // still reaches the handler.
            if (command == SALTHeaderCommand.PIN)
            {
                switch (SALTDecoder.GetPinStatus(completeData))
                {
                    case SALTPinStatus.Blocked:
                        ushort blockTime = SALTDecoder.GetPinBlockTime(completeData);
                        Listeners.DispatchEvents(p => p.OnPinBlocked(blockTime));
                        ThrowErrorEvents(new SALTError(SALTErrorType.Auth));
                        break;
                    case SALTPinStatus.RequestPin:
                        ThrowErrorEvents(new SALTError(SALTErrorType.Auth));
                        break;
                }
            }

            return await dataHandler(command, completeData);
        }

        /// <summary>
        /// Grants the sensor credits to send data when the ones granted before run low.
        /// </summary>
        protected async Task GrantCreditIfNeededAsync()
        {
            var connectionData = Transporter.DeviceConnection.Data;
            int credits = connectionData.Contains(CreditsKey) ? (int)connectionData[CreditsKey] : 0;

            if (credits > MinCredits)
                return;

            // The stored count changes only when the write succeeds. After a failed write the next
            // notification tries again.
            if (await Transporter.WriteToCharacteristicAsync(Addresses.TransmitCreditsAddress, new[] { (byte)(MaxCredits - credits) }))
                connectionData[CreditsKey] = (int)MaxCredits;
        }

        private async Task ConsumeCreditAsync()
        {
            var connectionData = Transporter.DeviceConnection.Data;
            // Until a first grant has stored the key nothing is counted, so a processor must call
            // GrantCreditIfNeededAsync before listening.
            if (!connectionData.Contains(CreditsKey))
                return;

            // Example: 9 drops to 8, which reaches MinCredits and triggers a grant of 24.
            connectionData[CreditsKey] = (int)connectionData[CreditsKey] - 1;
            await GrantCreditIfNeededAsync();
        }
    }
}
