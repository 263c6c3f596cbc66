/*
 * Queues an action to run on the UI main thread.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class TaskUtils
    {
        /// <summary>
        /// Does not wait for the action to run.
        /// </summary>
        public static void InvokeOnMainThread(Action action)
        {
            MainThread.BeginInvokeOnMainThread(action);
        }
    }
}
