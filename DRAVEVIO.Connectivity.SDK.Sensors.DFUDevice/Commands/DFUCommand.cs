/*
 * Defines the command type for DFU devices and a singleton catalogue of DFU commands. Every
 * command in the catalogue requires a connection, and WriteZipFile takes a zip-write request and
 * yields a bool (aliased as TReturn).
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;

using TReturn = System.Boolean;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Commands
{
    using Configurations;
    using Listeners;

    public class DFUCommand<TListener, TInput, TOutput> :
        DeviceCommandBase<DFUDeviceType, TListener, TInput, TOutput>
        where TListener : IDFUDeviceProcessorListener
    {
        internal DFUCommand(CommandMetadata commandMetadata) : base(commandMetadata) { }
        /// <summary>
        /// Lets a CommandMetadata value be used wherever a DFUCommand is expected, by wrapping it
        /// through the internal constructor.
        /// </summary>
        public static implicit operator DFUCommand<TListener, TInput, TOutput>(CommandMetadata commandMetadata)
            => new DFUCommand<TListener, TInput, TOutput>(commandMetadata);
    }

    public class DFUCommands : CommandsBase
    {
        public static readonly DFUCommands Instance = new DFUCommands();
        protected override bool IsConnectionRequired() => true;

        /// <summary>
        /// The listener, request model and bool result type set here fix what callers of this
        /// command pass in and get back.
        /// </summary>
        public DFUCommand<DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Listeners.IFirmwareUpdateListener, DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models.DFUWriteZipRequest, TReturn> WriteZipFile => New<Processors.WriteZipFileProcessor>();


        protected DFUCommands() { }
    }
}
