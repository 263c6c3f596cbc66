using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    internal static class TaskExtensions
    {
        /// <summary>
        /// Execute the task within a given timeout.
        /// </summary>
        /// <param name="task">Task to execute.</param>
        /// <param name="timeout">Timeout for the task to complete.</param>
        /// <returns>Always completed task.</returns>
        public static async Task WithTimeoutAsync(this Task task, TimeSpan timeout)
        {
            // The plain task is wrapped so it can share the generic timeout logic; its result is
            // always default(object).
            await WithTimeoutAsync(ConvertAsync<object>(task), timeout);
        }

        /// <summary>
        /// Execute the generic task within a given timeout.
        /// </summary>
        /// <typeparam name="T">Value type to be returned from the task.</typeparam>
        /// <param name="task">Task to execute.</param>
        /// <param name="timeout">Timeout for the task to complete.</param>
        /// <returns>Task containing along the generic value.</returns>
        public static async Task<T> WithTimeoutAsync<T>(this Task<T> task, TimeSpan timeout)
        {
            // The task is not cancelled on timeout and keeps running. Example: with a 30 s
            // timeout, a 40 s task throws TimeoutException at 30 s and still finishes at 40 s.
            if (task == await Task.WhenAny(task, Task.Delay(timeout)))
            {
                return await task;
            }

            // close the task in a safe manner.
            HandleDeadTaskSafely(task);

            throw new TimeoutException();
        }

        public static async Task<T> ConvertAsync<T>(this Task task)
        {
            await task;
            return default(T);
        }

        /// <summary>
        /// Awaits the abandoned task so that its later exception is observed and discarded instead
        /// of going unobserved.
        /// </summary>
        private static async void HandleDeadTaskSafely(Task task)
        {
            try
            {
                await task;
            }
            catch
            {}
        }
    }
}
