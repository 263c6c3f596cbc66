/*
 * Shared base for the smart sensor processors, and the dispatcher that vets each received
 * notification before passing it to a handler. DispatchDataReceivedAsync first compares the
 * header's command type with the CommandType each subclass supplies. It then lets the subclass's
 * HandleInvalidData reject the reply, and only then calls the handler with the header byte
 * removed. HandleCommandError is the hook through which a subclass can consume a decoded sensor
 * error instead of raising it. Cancelling stops listening on the Bluetooth characteristic.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Base.Processors.Base
{
    internal abstract class SmartSensorProcessor<TInput, TOutput, TListener> : CommandProcessorBase<TInput, TOutput, TListener, BluetoothTransporter, CommandError>, IDataReceivedDispatcher
        where TListener : ISmartSensorProcessorListener
    {
        protected abstract byte CommandType { get; }

        public SmartSensorProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        /// <summary>
        /// Returns false without calling the handler when the type or subcommand checks fail.
        /// Otherwise it returns the handler's own result. The first byte must be present, since it
        /// is read without a length check.
        /// </summary>
        public async Task<Boolean> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler, byte expectedSubCommand)
        {
            //Checking command type
            var responseHeaderCommand = SmartSensorDecoder.DecodeResponseHeaderCommand(data[0]);

            if (responseHeaderCommand != CommandType)
            {
                ThrowErrorEvents(new CommandError(CommandErrorType.CommandMismatch));
                return false;
            }

            //Check if data is correct.
            if (HandleInvalidData(data, expectedSubCommand))
                return false;

            // The handler gets a copy starting at the second byte, so its index 0 is the byte
            // after the header; for example, header plus status plus three AID bytes reaches the
            // handler as four bytes.
            return await dataHandler(data.Skip(1).ToArray());
        }

        /// <summary>
        /// Default accepts every reply; subclasses return true to stop dispatch.
        /// </summary>
        protected virtual bool HandleInvalidData(byte[] data, byte expectedSubcommand)
        {
            return false;
        }

        /// <summary>
        /// Handles the command error.
        /// </summary>
        /// <returns><c>true</c>, if command error was handled, <c>false</c> otherwise.</returns>
        /// <param name="commandError">Command error.</param>
        /// <param name="data">Data.</param>
        protected virtual bool HandleCommandError(CommandError commandError, byte[] data)
        {
            // Default claims nothing, so every decoded error is raised to listeners.
            return false;
        }

        protected override async Task CancelAsync()
        {
            await Transporter.StopListenCharacteristicAsync();
        }
    }
}
