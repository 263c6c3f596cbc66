using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    /// <summary>
    /// Defines the <see cref="ICommandProcessor" />.
    /// </summary>
    internal interface ICommandProcessor
    {
        /// <summary>
        /// The DisposeAsync.
        /// </summary>
        /// <returns>The <see cref="Task"/>.</returns>
        Task DisposeAsync();
    }

    /// <summary>
    /// Defines the <see cref="ICommandProcessor{TInput, TOutput, TListener}" />.
    /// </summary>
    /// <typeparam name="TInput">.</typeparam>
    /// <typeparam name="TOutput">.</typeparam>
    /// <typeparam name="TListener">.</typeparam>
    internal interface ICommandProcessor<TInput, TOutput, TListener> : ICommandProcessor
        where TListener : IDeviceCommandListener
    {
        /// <summary>
        /// The ExecuteCommandAsync.
        /// </summary>
        /// <param name="data">The data<see cref="TInput"/>.</param>
        /// <param name="throwExceptions">.</param>
        /// <returns>The <see cref="Task{TResult}"/>.</returns>
        Task<TOutput> ExecuteCommandAsync(TInput data, bool throwExceptions = false);

        /// <summary>
        /// The RegisterListener.
        /// </summary>
        /// <param name="listener">The listener<see cref="TListener"/>.</param>
        void RegisterListener(TListener listener);

        /// <summary>
        /// The UnregisterListener.
        /// </summary>
        /// <param name="listener">The listener<see cref="TListener"/>.</param>
        void UnregisterListener(TListener listener);
    }

    /// <summary>
    /// Defines the <see cref="ICommandProcessor{TInput, TOutput, TListener, TTransporter, TError}" />.
    /// </summary>
    /// <typeparam name="TInput">.</typeparam>
    /// <typeparam name="TOutput">.</typeparam>
    /// <typeparam name="TListener">.</typeparam>
    /// <typeparam name="TTransporter">.</typeparam>
    /// <typeparam name="TError">.</typeparam>
    internal interface ICommandProcessor<TInput, TOutput, TListener, TTransporter, TError> : ICommandProcessor<TInput, TOutput, TListener, TError>
        where TListener : IDeviceCommandListener<TError>
        where TTransporter : ITransporter
        where TError : CommandErrorBase
    {
        /// <summary>
        /// Gets the Transporter.
        /// </summary>
        TTransporter Transporter { get; }
    }
}
