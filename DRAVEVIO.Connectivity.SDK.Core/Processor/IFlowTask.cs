using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    /// <summary>
    /// Defines the <see cref="IFlowTask" />.
    /// </summary>
    internal interface IFlowTask
    {
        /// <summary>
        /// Invokes the action.
        /// </summary>
        /// <param name="onTaskFail">The onTaskFail<see cref="Action{String, Exception}"/>.</param>
        /// <returns>The <see cref="Task"/>.</returns>
        Task InvokeAsync(Action<string, Exception> onTaskFail);
    }
}
