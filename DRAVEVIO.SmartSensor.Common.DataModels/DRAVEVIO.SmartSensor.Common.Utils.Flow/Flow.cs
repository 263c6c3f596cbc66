using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.Utils.Flow
{
    /// <summary>
    /// Runs <see cref="FlowTask"/>s one after the other. Each task is started when the previous one called
    /// <see cref="Next"/>; tasks whose condition is false are skipped. <see cref="Fail"/> stops the flow (an optional
    /// task is skipped instead), then only the tasks marked RunEvenIfFlowFails run before the fail callback.
    /// </summary>
    public class Flow
    {
        private readonly List<FlowTask> _tasks;
        /// <summary>
        /// -1 before the first task. It equals the task count once all tasks are passed or End was
        /// called.
        /// </summary>
        private int _index = -1;
        private bool _isFinished;
        private object _failReason;
        /// <summary>
        /// Index of the first non-optional failure. CurrentTask points back to it after a failed
        /// finish.
        /// </summary>
        private int _failedIndex;
        private Action _onCompleted;
        private Action<object> _onFailed;

        private Flow(IEnumerable<FlowTask> tasks)
        {
            // Null entries are dropped, so indexes refer to the non-null tasks only.
            _tasks = tasks.Where(p => p != null).ToList();
        }

        public bool IsFailed { get; private set; }

        public FlowTask CurrentTask => _index >= 0 && _index < _tasks.Count ? _tasks[_index] : null;

        public static Flow CreateFlow(params FlowTask[] tasks) => new Flow(tasks);

        /// <summary>
        /// Resets all state, so the same flow can be run again.
        /// </summary>
        public void Start(Action onCompleted = null, Action<object> onFailed = null)
        {
            _onCompleted = onCompleted;
            _onFailed = onFailed;
            _index = -1;
            _isFinished = false;
            IsFailed = false;
            _failReason = null;
            RunNextTask();
        }

        public void Next()
        {
            if (_isFinished) return;
            // EndAction runs only on Next. Fail runs FailAction instead.
            CurrentTask?.EndAction?.Invoke();
            RunNextTask();
        }

        public void Fail(object errorMessage = null)
        {
            if (_isFinished) return;
            var task = CurrentTask;
            task?.FailAction?.Invoke();
            // Only the first non-optional failure is recorded. Later failures keep the first
            // reason, and a failed optional task just moves on.
            if (!IsFailed && !(task?.IsOptional ?? false))
            {
                IsFailed = true;
                _failReason = errorMessage;
                _failedIndex = _index;
            }
            // The flow continues after a failure so that RunEvenIfFlowFails tasks still run.
            RunNextTask();
        }

        public void Retry()
        {
            // Runs the current action again without checking its condition.
            if (_isFinished || CurrentTask == null) return;
            CurrentTask.Execute();
        }

        public void End()
        {
            if (_isFinished) return;
            // Moves past the last task, so the remaining tasks are skipped and the callbacks still
            // fire.
            _index = _tasks.Count;
            Finish();
        }

        /// <summary>
        /// Returns to the caller at the first condition that does not complete synchronously, so a
        /// task may start after Next() has returned.
        /// </summary>
        private async void RunNextTask()
        {
            while (++_index < _tasks.Count)
            {
                var task = _tasks[_index];
                // After a failure, conditions are still checked for the tasks that run anyway.
                if (IsFailed && !task.RunsEvenIfFlowFails) continue;
                if (!await task.CanExecuteAsync()) continue;
                task.Execute();
                return;
            }
            Finish();
        }

        private void Finish()
        {
            // Ensures the completed or failed callback fires at most once per start.
            if (_isFinished) return;
            _isFinished = true;
            if (IsFailed)
            {
                _index = _failedIndex;
                _onFailed?.Invoke(_failReason);
            }
            else
                _onCompleted?.Invoke();
        }
    }
}
