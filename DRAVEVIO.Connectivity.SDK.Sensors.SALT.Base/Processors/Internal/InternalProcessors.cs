using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Internal;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Processors.Internal
{
    /// <summary>
    /// Reads one variable: sends a GetData request, then takes the value from the SendData reply.
    /// The callback fills _request and _result, so they live in fields.
    /// </summary>
    internal class ReadVariableProcessor : SALTProcessor<SALTReadVariableRequest, string, ISALTProcessorListener>
    {
        private SALTReadVariableRequest _request;
        private string _result;

        public ReadVariableProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<string> ExecuteAsync(SALTReadVariableRequest request)
        {
            _request = request;

            byte[] dataToWrite = SALTRequestFactory.BuildReadVariableRequest(SALTHeaderCommand.GetData, request);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress, dataToWrite, OnDataReceivedAsync, this);

            return _result;
        }

        private Task<bool> OnDataReceivedAsync(SALTHeaderCommand command, string completeData)
        {
            // The reply must be SendData and name the same variable type that was requested. Any
            // other reply raises InvalidResponse.
            if (command != SALTHeaderCommand.SendData || SALTDecoder.GetVariableType(completeData) != _request.VariableType)
                ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));

            _result = SALTDecoder.GetVariableValue(completeData);
            // Returning false stops listening after this one reply.
            return Task.FromResult(false);
        }
    }

    /// <summary>
    /// Writes one variable with SetData and expects an Ack. The result is always true once the
    /// exchange ends, so a failure reaches callers only through the error events.
    /// </summary>
    internal class WriteVariableProcessor : SALTProcessor<SALTWriteVariableRequest, bool, ISALTProcessorListener>
    {
        public WriteVariableProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(SALTWriteVariableRequest request)
        {
            byte[] dataToWrite = SALTRequestFactory.BuildWriteVariableRequest(SALTHeaderCommand.SetData, request);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress, dataToWrite, OnDataReceivedAsync, this);

            return true;
        }

        private Task<bool> OnDataReceivedAsync(SALTHeaderCommand command, string completeData)
        {
            if (command != SALTHeaderCommand.Ack)
                ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));

            return Task.FromResult(false);
        }
    }

    /// <summary>
    /// Sends the PIN. The result is true only after a PinOk reply, and stays false in every other
    /// case.
    /// </summary>
    internal class SendPinProcessor : SALTProcessor<string, bool, ISALTProcessorListener>
    {
        private bool _result;

        public SendPinProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(string pin)
        {
            byte[] dataToWrite = SALTRequestFactory.BuildPinRequest(SALTPinStatus.SendPin, pin);
            await Transporter.WriteAndListenNotifyUntilCompletedAsync(Addresses.TransmitDataFullAddress, dataToWrite, OnDataReceivedAsync, this);

            return _result;
        }

        private Task<bool> OnDataReceivedAsync(SALTHeaderCommand command, string completeData)
        {
            if (command != SALTHeaderCommand.PIN)
                ThrowErrorEvents(new SALTError(SALTErrorType.InvalidResponse));

            switch (SALTDecoder.GetPinStatus(completeData))
            {
                // The device asks for the PIN again, so returning true keeps listening for its
                // final status.
                case SALTPinStatus.SendPin:
                    return Task.FromResult(true);
                case SALTPinStatus.PinOk:
                    _result = true;
                    return Task.FromResult(false);
                // Any status other than SendPin or PinOk counts as an authentication failure.
                default:
                    ThrowErrorEvents(new SALTError(SALTErrorType.Auth));
                    return Task.FromResult(false);
            }
        }
    }
}
