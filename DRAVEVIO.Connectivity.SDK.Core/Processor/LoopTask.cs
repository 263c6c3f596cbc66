/*
 * Repeats a fixed list of flow steps while a condition holds; it is built with New and then While.
 */
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    internal class LoopTask : IFlowTask
    {
        private readonly IFlowTask[] _tasks;
        
        private Func<bool> _whileCondition;

        private LoopTask(IFlowTask[] tasks)
        {
            _tasks = tasks;
        }

        public async Task InvokeAsync(Action<string, Exception> onTaskFail)
        {
            // The condition is checked only before each full pass. With no condition set the loop
            // never runs, and an exception from any step ends it and propagates.
            while(_whileCondition?.Invoke() == true)
            {
                foreach (var task in _tasks)
                {
                    await task.InvokeAsync(onTaskFail);
                }
            }
        }

        public LoopTask While(Func<bool> condition)
        {
            _whileCondition = condition;
            return this;
        }

        public static LoopTask New(params IFlowTask[] tasks)
        {
            return new LoopTask(tasks);
        }
    }
}
