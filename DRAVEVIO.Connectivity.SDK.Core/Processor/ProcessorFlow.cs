/*
 * Runs a fixed list of flow steps once, in order, awaiting each and passing onStepFail to every
 * step; a step that throws stops the remaining steps, and the exception propagates.
 */
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    internal class ProcessorFlow
    {
        private readonly IFlowTask[] _tasks;

        private ProcessorFlow(IFlowTask[] tasks) 
        {
            _tasks = tasks;
        }

        public async Task InvokeAsync(Action<string, Exception> onStepFail = null)
        {
            foreach (var task in _tasks)
            {
                await task.InvokeAsync(onStepFail);
            }
        }

        public static ProcessorFlow Create(params IFlowTask[] tasks)
        {
            return new ProcessorFlow(tasks);
        }
    }
}
