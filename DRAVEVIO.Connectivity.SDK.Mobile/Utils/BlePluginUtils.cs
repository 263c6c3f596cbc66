using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;

namespace DRAVEVIO.Connectivity.SDK.Mobile.Utils
{
    internal static class BlePluginUtils
    {
        private const string DisconnectedKeyword = "disconnected";

        /// <summary>
        /// After each invoke of the task, the backend of the plugin could throw an exception referring to the reason of the invoke fail.
        /// This is encapsulated within a DeviceConnectionException if the keyword 'disconnected' is found in the exception message of the plugin. Otherwise, exception is keep the same way.
        /// </summary>
        internal static async Task<T> InvokePluginTaskAsync<T>(this Task<T> task)
        {
            try
            {
                return await task;
            }
            catch (Exception exception)
            {
                // The match is case-sensitive. A null message counts as no match, and the original
                // exception is rethrown.
                if (exception.Message?.Contains(DisconnectedKeyword) ?? false)
                {
                    throw new DeviceConnectionException(exception.Message, exception);
                }
                throw exception;
            }
        }

        internal static async Task InvokePluginTaskAsync(this Task task)
        {
            // Wraps the non-generic task as Task<bool> so it passes through the generic overload
            // and gets the same exception mapping.
            await Task.Run(async () =>
            {
                await task;
                return true;
            }).InvokePluginTaskAsync();
        }
    }
}
