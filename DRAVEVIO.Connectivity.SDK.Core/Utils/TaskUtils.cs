/*
 * Retries an asynchronous operation while its failures pass a caller predicate and a time budget
 * has not run out, waiting retryDelay between attempts.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal static class TaskUtils
    {
        public static async Task InvokeTaskWithRetryAsync(Func<Task> task, Func<Exception,bool> handleExceptionToRetry, TimeSpan timeout, TimeSpan retryDelay = default(TimeSpan))
        {
            // Adapts the untyped task to the generic overload through ConvertAsync<object> and
            // discards the result.
            await InvokeTaskWithRetryAsync(() => task().ConvertAsync<object>(), handleExceptionToRetry, timeout, retryDelay);
        }

        public static async Task<T> InvokeTaskWithRetryAsync<T>(Func<Task<T>> task, Func<Exception, bool> handleExceptionToRetry, TimeSpan timeout, TimeSpan retryDelay = default(TimeSpan))
        {
            Stopwatch timeElapsed = Stopwatch.StartNew();

            Exception exception;
            bool retry;
            do
            {
                // The filter is checked at each failure. Once the predicate rejects the exception,
                // or elapsed time has reached timeout, the exception propagates to the caller
                // unchanged. With timeout 5 s, delay 1 s and instant failures, attempts near 0 to
                // 4 s are retried and the first failure at 5 s or later is thrown.
                try
                {
                    retry = false;
                    return await task();
                }
                catch (Exception ex) when (handleExceptionToRetry(ex) && (timeElapsed.Elapsed < timeout))
                {
                    exception = ex;
                    retry = true;

                    await Task.Delay(retryDelay);
                }
            } while (retry);

            if (exception != null)
            {
                throw exception;
            }

            return default(T);
        }
    }
}
