/*
 * Wraps a command processor as one configurable flow step. The fluent setters store callbacks, a
 * parameter source, a run condition, error filters and a delay after success. InvokeAsync then
 * runs the processor with exceptions enabled and uses those filters to decide whether a failure
 * stops the flow. Through CallerMemberName, the task key defaults to the name of the member that
 * called New, and it is reported to the flow's failure callback.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    internal abstract class ProcessorTask : IFlowTask
    {
        public static ProcessorTask<TInput, TOutput, TListener, TError> New<TInput, TOutput, TListener, TError>(ICommandProcessor<TInput, TOutput, TListener, TError> processor, [CallerMemberName] string taskKey = default)
            where TListener : IDeviceCommandListener<TError>
            where TError : CommandErrorBase
        {
            return new ProcessorTask<TInput, TOutput, TListener, TError>(taskKey, processor);
        }

        public abstract Task InvokeAsync(Action<string, Exception> onTaskFail);
    }

    internal class ProcessorTask<TInput, TOutput, TListener, TError> : ProcessorTask
        where TListener : IDeviceCommandListener<TError>
        where TError : CommandErrorBase
    {
        private readonly string _taskKey;
        private readonly ICommandProcessor<TInput, TOutput, TListener, TError> _processor;

        private Func<TInput> _getParameter;
        private TOutput _result;
        private bool _ignoreAllErrors;

        private Action _onBegin;
        private Action<TOutput> _onSuccess;
        private Func<bool> _executeIf;
        private Func<TError, bool> _ignoreError;
        private Func<Exception, bool> _ignoreFailure;
        private Action<TError> _onError;
        private Action<Exception> _onFailure;
        private TimeSpan? _delayAfter;

        public ProcessorTask(string taskKey, ICommandProcessor<TInput, TOutput, TListener, TError> processor)
        {
            _taskKey = taskKey;
            _processor = processor;
        }

        public override async Task InvokeAsync(Action<string, Exception> onTaskFail)
        {
            // With no condition the step always runs; a false condition skips it silently, with no
            // callbacks.
            if (_executeIf == null || _executeIf.Invoke())
            {
                try
                {
                    _onBegin?.Invoke();

                    // The parameter is computed at run time, so it can use results of earlier
                    // steps; without SetParameter the processor receives default(TInput).
                    TInput parameter = _getParameter != null ? _getParameter() : default;

                    // Because throwExceptions is true, the processor has already notified its own
                    // listeners before the failure reaches this method as an exception.
                    _result = await _processor.ExecuteCommandAsync(parameter, true);

                    // An exception from onSuccess or from the delay is caught below and treated as
                    // a step failure.
                    _onSuccess?.Invoke(_result);

                    // The delay runs only after success.
                    if (_delayAfter.HasValue) await Task.Delay(_delayAfter.Value);
                }
                catch (SensorErrorException exception)
                {
                    // If the error is not a TError this is null, and onError and the ignoreError
                    // filter receive null.
                    var error = exception.Error as TError;
                    _onError?.Invoke(error);
                    onTaskFail?.Invoke(_taskKey, exception);

                    // The step's callback and the flow callback run first. The exception is
                    // swallowed only when IgnoreAllErrors was set or the filter returns true; with
                    // no filter set it is rethrown.
                    if (!_ignoreAllErrors && _ignoreError?.Invoke(error) != true) //  throw exception
                    {
                        throw exception;
                    }
                }
                catch (Exception exception)
                {
                    _onFailure?.Invoke(exception);
                    onTaskFail?.Invoke(_taskKey, exception);

                    // Other exceptions follow the same rule with the IgnoreFailure filter; a
                    // swallowed failure lets the flow go on to its next step.
                    if (!_ignoreAllErrors && _ignoreFailure?.Invoke(exception) != true) // throw exception
                    {
                        throw exception;
                    }
                }
            }
        }

        /// <summary>
        /// Each setter replaces any earlier value and returns this task for chaining;
        /// IgnoreAllErrors cannot be turned off once set.
        /// </summary>
        public ProcessorTask<TInput, TOutput, TListener, TError> SetParameter(Func<TInput> getParameter)
        {
            _getParameter = getParameter;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> ExecuteIf(Func<bool> executeIf)
        {
            _executeIf = executeIf;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> IgnoreAllErrors()
        {
            _ignoreAllErrors = true;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> IgnoreError(Func<TError, bool> ignoreError)
        {
            _ignoreError = ignoreError;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> IgnoreFailure(Func<Exception, bool> ignoreFailure)
        {
            _ignoreFailure = ignoreFailure;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> OnBegin(Action onBegin)
        {
            _onBegin = onBegin;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> OnSuccess(Action<TOutput> onSuccess)
        {
            _onSuccess = onSuccess;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> OnError(Action<TError> onError)
        {
            _onError = onError;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> OnFail(Action<Exception> onFailure)
        {
            _onFailure = onFailure;
            return this;
        }

        public ProcessorTask<TInput, TOutput, TListener, TError> DelayAfter(TimeSpan delayAfter)
        {
            _delayAfter = delayAfter;
            return this;
        }
    }
}
