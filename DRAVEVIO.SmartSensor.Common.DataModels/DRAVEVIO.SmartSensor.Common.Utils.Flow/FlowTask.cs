using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Utils.Flow
{
    /// <summary>
    /// One step of a <see cref="Flow"/>. The step's action ends by calling Flow.Next() or Flow.Fail().
    /// </summary>
    public class FlowTask
    {
        private readonly Action _action;
        private Func<Task<bool>> _condition;

        private FlowTask(Action action)
        {
            // A null action throws here rather than when the flow reaches the task.
            _action = action ?? throw new ArgumentNullException(nameof(action));
        }

        /// <summary>
        /// Taken from the action's method name, so tasks built from the same method share a key.
        /// </summary>
        public string Key => _action.Method.Name;

        public bool IsOptional { get; private set; }
        public bool RunsEvenIfFlowFails { get; private set; }
        internal Action EndAction { get; private set; }
        internal Action FailAction { get; private set; }

        public static FlowTask New(Action action) => new FlowTask(action);

        public FlowTask ExecuteIf(Func<bool> condition)
        {
            // The condition is evaluated each time the flow reaches this task, not when it is set.
            _condition = () => Task.FromResult(condition());
            return this;
        }

        public FlowTask ExecuteIf(Func<Task<bool>> condition)
        {
            // Replaces any earlier condition. Only the last ExecuteIf counts.
            _condition = condition;
            return this;
        }

        public FlowTask Optional()
        {
            IsOptional = true;
            return this;
        }

        public FlowTask RunEvenIfFlowFails()
        {
            RunsEvenIfFlowFails = true;
            return this;
        }

        public FlowTask OnEnd(Action action)
        {
            EndAction = action;
            return this;
        }

        public FlowTask OnFail(Action action)
        {
            FailAction = action;
            return this;
        }

        /// <summary>
        /// With no condition, the task always runs.
        /// </summary>
        internal Task<bool> CanExecuteAsync() => _condition == null ? Task.FromResult(true) : _condition();

        internal void Execute() => _action();
    }
}
