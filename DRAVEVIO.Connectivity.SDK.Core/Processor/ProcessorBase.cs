/*
 * Runs one device command through a subclass's ExecuteAsync, with retries, optional per-connection
 * caching and listener notification. ExecuteCommandAsync returns a cached result if there is one;
 * otherwise it retries ExecuteAsync, caches the outcome and turns failures into OnError or OnFail
 * events. Each exception is marked handled, through the error's IsHandled flag or a key in
 * Exception.Data, so a failure passing through nested processors is logged once while each
 * processor's listeners are still notified.
 */
using DRAVEVIO.Connectivity.SDK.Core.Command;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    internal abstract class ProcessorBase<TInput, TOutput, TListener, TError> : ICommandProcessor<TInput, TOutput, TListener>
        where TListener : IDeviceCommandListener<TError>
        where TError : CommandErrorBase
    {
        #region Private members
        /// <summary>
        /// Key added to Exception.Data to mark a non-sensor exception as already logged and
        /// dispatched.
        /// </summary>
        private const string ExceptionIsHandled = "ExceptionIsHandled";

        private readonly ITransporter _transporter;

        private readonly List<TListener> _listeners;

        /// <summary>
        /// Set by every event dispatch and reset at the start of each ExecuteCommandAsync; it
        /// forces that call to return default.
        /// </summary>
        private bool _isErrorOccured;
        #endregion

        #region Overrides properties
        protected abstract Task<TOutput> ExecuteAsync(TInput data);

        protected TimeSpan RetryTimeout { get; set; } = TimeSpan.FromSeconds(30);

        protected TimeSpan RetryDelay { get; set; } = TimeSpan.FromSeconds(1);
        #endregion

        #region Constructor
        public ProcessorBase(ITransporter transporter)
        {
            _transporter = transporter;
            _listeners = new List<TListener>();
        }
        #endregion

        #region Public methods
        public async Task<TOutput> ExecuteCommandAsync(TInput data = default, bool throwExceptions = false)
        {
            // A cache hit returns straight away and skips logging, retries and listener events.
            if (GetCachedResult(out var savedResult)) return savedResult;

            _isErrorOccured = false;
            var result = default(TOutput);
            try
            {
                LogUtils.Log("Input", data, Microsoft.Extensions.Logging.LogLevel.Debug, GetType().Name);
                // Only exceptions accepted by HandleExceptionToRetryWrapper are retried, and by
                // default it accepts none.
                result = await TaskUtils.InvokeTaskWithRetryAsync(() => ExecuteAsync(data), HandleExceptionToRetryWrapper, RetryTimeout, RetryDelay);
                //Save results and log
                SetCachedResult(result);
                LogUtils.Log("Output", result, Microsoft.Extensions.Logging.LogLevel.Debug, GetType().Name);
            }
            catch (SensorErrorException sensorErrorException)
            {
                // Sensor errors are caught ahead of the general handler; if Error is not a TError,
                // the cast yields null and listeners receive OnError(null).
                HandleException(sensorErrorException);
                DispatchErrorEvents(sensorErrorException.Error as TError);
                if (throwExceptions) throw sensorErrorException;
            }
            catch (Exception exception)
            {
                HandleException(exception);
                DispatchFailEvents(exception);
                // The rethrow comes after listeners were notified, so a caller passing true, as
                // ProcessorTask does, gets both the event and the exception.
                if (throwExceptions) throw exception;
            }

            // This also covers events dispatched through ThrowFailEvents or ThrowErrorEvents
            // inside ExecuteAsync: a result returned after such a dispatch is still replaced by
            // default, although it was cached.
            return !_isErrorOccured ? result : default;
        }

        public async Task DisposeAsync()
        {
            try
            {
                LogUtils.Log(string.Empty, Microsoft.Extensions.Logging.LogLevel.Debug, GetType().Name);
                // Listeners are cleared before cancelling, so nothing raised during CancelAsync
                // reaches them.
                _listeners.Clear();
                await CancelAsync();
            }
            catch { } // To avoid roll-downs from async void.
        }

        public void RegisterListener(TListener listener)
        {
            if (listener != null) _listeners.Add(listener);
        }

        public void UnregisterListener(TListener listener)
        {
            if (listener != null) _listeners.Remove(listener);
        }
        #endregion

        #region Helper methods
        protected virtual Task CancelAsync()
        {
            //Empty implementation by design so sub classes can override it
            return Task.FromResult(true);
        }

        /// <summary>
        /// Returning true asks for another attempt; the wrapper never retries an exception already
        /// marked handled.
        /// </summary>
        protected virtual bool HandleExceptionToRetry(Exception exception)
        {
            return false;
        }

        /// <summary>
        /// When called from ExecuteAsync, an exception already handled by an inner processor is
        /// only dispatched to this processor's listeners. Otherwise it is thrown, so that
        /// ExecuteCommandAsync's catch logs it, marks it and dispatches it; null does nothing.
        /// </summary>
        protected void ThrowFailEvents(Exception exception)
        {
            if (exception != null)
            {
                if (exception.Data.Contains(ExceptionIsHandled))
                {
                    DispatchFailEvents(exception);
                }
                else
                {
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Uses the same pattern for sensor errors, reading the error's IsHandled flag and wrapping
        /// an unhandled error in SensorErrorException.
        /// </summary>
        protected void ThrowErrorEvents(TError error)
        {
            if (error != null)
            {
                if (error.IsHandled)
                {
                    DispatchErrorEvents(error);
                }
                else
                {
                    throw new SensorErrorException(error);
                }
            }
        }

        private void DispatchFailEvents(Exception exception)
        {
            OnErrorOccured();
            Listeners.DispatchEvents(p => p.OnFail(exception));
        }

        private void DispatchErrorEvents(TError error)
        {
            OnErrorOccured();
            Listeners.DispatchEvents(p => p.OnError(error));
        }

        private void HandleException(Exception exception)
        {
            // Read before marking, so the log line is written only the first time an exception
            // passes through any processor.
            var isExceptionHandled = IsExceptionHandled(exception);

            if (exception is SensorErrorException sensorErrorExc)
            {
                // A SensorErrorException whose Error is not a TError is neither marked nor logged.
                if (sensorErrorExc.Error is TError error)
                {
                    error.IsHandled = true;

                    if (!isExceptionHandled)
                    {
                        LogUtils.Log(sensorErrorExc.ToString(), Microsoft.Extensions.Logging.LogLevel.Error, GetType().Name, nameof(HandleException));
                    }
                }
            }
            else
            {
                exception.Data[ExceptionIsHandled] = true;

                if (!isExceptionHandled)
                {
                    LogUtils.Log(exception.GetType().Name + " : " + exception.Message, Microsoft.Extensions.Logging.LogLevel.Error, GetType().Name, nameof(HandleException));
                }
            }
        }

        private bool IsExceptionHandled(Exception exception)
        {
            // Errors of this processor's TError type track their handled state on the error
            // object; everything else, including other sensor errors, uses the Data key.
            return exception is SensorErrorException errorException && errorException.Error is TError error
                ? error.IsHandled
                : exception.Data.Contains(ExceptionIsHandled);
        }

        private void OnErrorOccured()
        {
            _isErrorOccured = true;
        }

        private bool GetCachedResult(out TOutput result)
        {
            result = default;

            // The key is the runtime class name, so every instance of one processor class shares a
            // single cached entry per device connection.
            string taskId = GetType().Name;
            if (ExecuteOncePerConnection && _transporter.DeviceConnection.Data.Contains(taskId))
            {
                result = (TOutput)_transporter.DeviceConnection.Data[taskId];
                return true;
            }

            return false;
        }

        private void SetCachedResult(TOutput result)
        {
            if (ExecuteOncePerConnection)
            {
                string taskId = GetType().Name;
                _transporter.DeviceConnection.Data.Add(taskId,result);
            }
        }

        private bool HandleExceptionToRetryWrapper(Exception exception)
        {
            // A handled exception ends retrying at once, even if the subclass override would
            // accept it.
            return !IsExceptionHandled(exception) && HandleExceptionToRetry(exception);
        }
        #endregion

        #region Protected methods
        protected IEnumerable<TListener> Listeners => _listeners;

        /// <summary>
        /// Defaults to false; when true, the first result ExecuteAsync returns on a connection is
        /// reused by later calls.
        /// </summary>
        protected bool ExecuteOncePerConnection { get; set; }

        #endregion
    }
}
