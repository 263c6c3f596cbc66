using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Common.Utils.Basic
{
    public static class AsyncUtils
    {
        /// <summary>
        /// Runs an asynchronous function to its end on the thread pool and waits for it (e.g. when the app is about to die).
        /// </summary>
        public static void RunSync(Func<Task> func)
        {
            Task.Run(func).GetAwaiter().GetResult();
        }

        public static T RunSync<T>(Func<Task<T>> func)
        {
            return Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
