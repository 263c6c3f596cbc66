/*
 * Adds a transporter to the processor base. The same instance goes to ProcessorBase, which uses
 * its DeviceConnection for per-connection result caching, and it is also kept typed as
 * TTransporter for subclasses.
 */
using DRAVEVIO.Connectivity.SDK.Core.CommunicationTypes;
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Connection;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    internal abstract class CommandProcessorBase<TInput, TOutput, TListener, TTransporter, TError> : 
        ProcessorBase<TInput, TOutput, TListener, TError>, 
        ICommandProcessor<TInput, TOutput, TListener, TTransporter, TError>
        where TListener : IDeviceCommandListener<TError>
        where TTransporter : class, ITransporter 
        where TError : CommandErrorBase
    {
        public CommandProcessorBase(TTransporter transporter) : base(transporter)
        {
            Transporter = transporter;
        }
        
        public TTransporter Transporter { get; private set; }
    }
}
