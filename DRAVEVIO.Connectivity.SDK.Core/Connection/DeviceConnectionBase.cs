/*
 * Base for a live device connection that wraps a platform handle of type TConnection together with
 * a free-form Data bag. The constructor builds the transporter from the communication config of
 * the device type. ExecuteCommandAsync checks the device type, resolves a processor for the
 * command over that transporter, and tracks the processor in _processors until it finishes, its
 * token is cancelled, or the connection is disposed. Whichever of these comes first disposes the
 * processor, and the others find it already removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Processor;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
    internal abstract class DeviceConnectionBase<TConnection> : IDeviceConnection<TConnection>, IDeviceConnection, IDisposable
    {
        /// <summary>
        /// Processors currently running. DisposeProcessorAsync removes each entry before disposing
        /// it, so this path disposes a processor at most once.
        /// </summary>
        private readonly IList<ICommandProcessor> _processors;

        private readonly ITransporter _transporter;

        #region Constructor & properties
        public DeviceConnectionBase(Device device, TConnection connection)
        {
            Device = device;
            Connection = connection;
            Data = new Dictionary<string, object>();

            _processors = new List<ICommandProcessor>();

            var comm = Device.DeviceType.GetCommunicationType().GetConfig();
            // Passes this before any subclass constructor body has run, so the transporter must
            // not rely on subclass state at this point.
            _transporter = comm.ResolveTransporter(this);
        }

        public Device Device { get; private set; }

        public TConnection Connection { get; private set; }

        public IDictionary Data { get; }
        #endregion

        public abstract Task<bool> IsActiveAsync();

        public async Task<TOutput> ExecuteCommandAsync<TDeviceType, TListener, TInput, TOutput>(IDeviceCommand<TDeviceType, TListener, TInput, TOutput> command, TInput parameter = default,
            TListener listener = default, CancellationToken cancellationToken = default)
            where TDeviceType : DeviceType
            where TListener : IDeviceCommandListener
        {
            // The device type must be TDeviceType or derive from it. A command written for one
            // device type therefore throws on a device of an unrelated type, before any I/O.
            if (!(Device.DeviceType is TDeviceType)) throw new NotSupportedException($"The command is not supported for {Device.DeviceType}");

            var internalCommand = GetInternalCommand(command);

            var connectionIsActive = await IsActiveAsync();
            // Commands whose IsConnectionRequired is false run even over an inactive connection.
            if (connectionIsActive || !internalCommand.IsConnectionRequired)
            {
                var processor = internalCommand.ResolveCommandProcessor(_transporter);
                _processors.Add(processor);

                // If the token is already cancelled, the callback runs at once and disposes the
                // processor before it is used. Cancelling after completion does nothing, because
                // the processor is no longer in the list.
                cancellationToken.Register(async () => await DisposeProcessorAsync(processor));

                processor.RegisterListener(listener);
                var result = await processor.ExecuteCommandAsync(parameter, false);

                // Normal completion disposes the processor here. An exception from the processor
                // skips this line and leaves the processor in _processors until Dispose.
                await DisposeProcessorAsync(processor);

                return result;
            }
            
            // When the connection is inactive, the failure is only reported to the listener (if
            // any), and the caller gets default(TOutput), for example null or 0, rather than an
            // exception.
            listener?.OnFail(new DeviceConnectionException(Device.Id, Device.Name, string.Empty));
            return default;
        }

        #region IDispose implementation
        /// <summary>
        /// async void returns to the caller at its first incomplete await, so processors may still
        /// be disposing after Dispose returns. The handle is cleared first.
        /// </summary>
        public async void Dispose()
        {
            Connection = default(TConnection);
            // Iterates over a copy, because DisposeProcessorAsync removes from _processors.
            foreach (var processor in _processors.ToList())
            {
                await DisposeProcessorAsync(processor);
            }
        }

        private async Task DisposeProcessorAsync(ICommandProcessor processor)
        {
            // This membership check makes the completion, cancellation and Dispose paths safe to
            // overlap for the same processor.
            if (_processors.Contains(processor))
            {
                _processors.Remove(processor);
                await processor.DisposeAsync();
            }
        }
        #endregion

        #region Private methods
        private IInternalDeviceCommand<TDeviceType, TListener, TInput, TOutput> GetInternalCommand<TDeviceType, TListener, TInput, TOutput>(IDeviceCommand<TDeviceType, TListener, TInput, TOutput> command)
            where TDeviceType : DeviceType
            where TListener : IDeviceCommandListener
        {
            // A command that only implements the public IDeviceCommand interface is rejected. It
            // must also implement IInternalDeviceCommand with the same type arguments.
            if (!(command is IInternalDeviceCommand<TDeviceType, TListener, TInput, TOutput> internalCommand))
            {
                throw new NotSupportedException("Command is not valid. It must derive from IInternalDeviceCommand");
            }

            return internalCommand;
        }
        #endregion
    }
}
