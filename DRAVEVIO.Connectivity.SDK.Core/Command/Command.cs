using System;
using System.Linq;
using System.Reflection;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Processor;

namespace DRAVEVIO.Connectivity.SDK.Core.Command
{
    /// <summary>
    /// Failures of a command reach its listener as exceptions through OnFail.
    /// </summary>
    public interface IDeviceCommandListener : IListener
    {
        void OnFail(Exception exception);
    }

    /// <summary>
    /// Listener that also receives the typed errors of a command, besides the exceptions from
    /// OnFail.
    /// </summary>
    public interface IDeviceCommandListener<TError> : IDeviceCommandListener
    {
        void OnError(TError error);
    }

    public class CommandErrorBase
    {
        /// <summary>
        /// Lets the code handling an error mark it as dealt with.
        /// </summary>
        public bool IsHandled { get; set; }
    }

    /// <summary>
    /// Names the processor type built for a command and whether the command needs an open
    /// connection.
    /// </summary>
    public class CommandMetadata
    {
        internal CommandMetadata(Type processorType, bool isConnectionRequired)
        {
            ProcessorType = processorType;
            IsConnectionRequired = isConnectionRequired;
        }

        internal Type ProcessorType { get; }

        internal bool IsConnectionRequired { get; }
    }

    public abstract class CommandsBase
    {
        /// <summary>
        /// Default used for every command this class creates when New gets no explicit value.
        /// </summary>
        protected abstract bool IsConnectionRequired();

        protected CommandMetadata New(Type processorType, bool? isConnectionRequired = null)
        {
            // An explicit true or false always wins over the class default.
            return new CommandMetadata(processorType, isConnectionRequired ?? IsConnectionRequired());
        }

        protected CommandMetadata New<TProcessor>()
        {
            return New(typeof(TProcessor));
        }

        protected CommandMetadata New<TListener, TInput, TOutput>(Type processorType)
        {
            return New(processorType);
        }

        /// <summary>
        /// The sensor parts name the processor at different places among the type arguments: it is the one that is a processor.
        /// </summary>
        protected CommandMetadata New<T1, T2, T3, T4>()
        {
            // The first argument, in order, that implements ICommandProcessor is taken; if none of
            // the four does, First throws InvalidOperationException.
            var processorType = new[] { typeof(T1), typeof(T2), typeof(T3), typeof(T4) }
                .First(t => typeof(ICommandProcessor).IsAssignableFrom(t));
            return New(processorType);
        }
    }

    public interface IDeviceCommand<TDeviceType, TListener, TInput, TOutput>
        where TDeviceType : DeviceType
        where TListener : IDeviceCommandListener
    {
    }

    internal interface IInternalDeviceCommand<TDeviceType, TListener, TInput, TOutput> : IDeviceCommand<TDeviceType, TListener, TInput, TOutput>
        where TDeviceType : DeviceType
        where TListener : IDeviceCommandListener
    {
        bool IsConnectionRequired { get; }

        ICommandProcessor<TInput, TOutput, TListener> ResolveCommandProcessor(ITransporter transporter);
    }

    public abstract class DeviceCommandBase<TDeviceType, TListener, TInput, TOutput> : IInternalDeviceCommand<TDeviceType, TListener, TInput, TOutput>
        where TDeviceType : DeviceType
        where TListener : IDeviceCommandListener
    {
        private readonly CommandMetadata _commandMetadata;

        protected DeviceCommandBase(CommandMetadata commandMetadata)
        {
            _commandMetadata = commandMetadata;
        }

        /// <summary>
        /// Explicit implementation keeps these members off the public surface of the command.
        /// </summary>
        bool IInternalDeviceCommand<TDeviceType, TListener, TInput, TOutput>.IsConnectionRequired => _commandMetadata.IsConnectionRequired;

        ICommandProcessor<TInput, TOutput, TListener> IInternalDeviceCommand<TDeviceType, TListener, TInput, TOutput>.ResolveCommandProcessor(ITransporter transporter)
        {
            // The processor type needs an instance constructor taking the transporter; it may be
            // non-public, and without one CreateInstance throws MissingMethodException.
            var processor = Activator.CreateInstance(_commandMetadata.ProcessorType,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { transporter }, null);
            // Throws InvalidCastException when the processor does not match this command's input,
            // output and listener types.
            return (ICommandProcessor<TInput, TOutput, TListener>)processor;
        }
    }

    public class FlowEventType
    {
        public FlowEventType(string id)
        {
            Identifier = id;
        }

        public FlowEventType(string id, Type payloadType) : this(id)
        {
            PayloadType = payloadType;
        }

        public string Identifier { get; }

        public Type PayloadType { get; }
    }

    public interface IFlowEventListener : IListener
    {
        /// <summary>
        /// Payload is null for events that carry none; FlowEventType.PayloadType tells what it
        /// holds otherwise.
        /// </summary>
        void OnEvent(FlowEventType eventType, object payload = null);

        void OnStepFail(string stepKey, Exception exception);
    }

    public interface IFlowEventListener<T> : IFlowEventListener
    {
        void OnResult(T result);
    }
}

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    /// <summary>
    /// Processor whose listener also takes errors derived from CommandErrorBase.
    /// </summary>
    internal interface ICommandProcessor<TInput, TOutput, TListener, TError> : ICommandProcessor<TInput, TOutput, TListener>
        where TListener : IDeviceCommandListener<TError>
        where TError : CommandErrorBase
    {
    }
}
