/*
 * Starts a repeating platform timer and returns a flag object that can stop it.
 */
using System;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class TimerUtils
    {
        /// <summary>
        /// The tick repeats while the callback returns true. A false result, a null callback or a
        /// cancelled flag stops the timer.
        /// </summary>
        public static Timer StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var timer = new Timer();
            Device.StartTimer(interval, () =>
            {
                if (timer.IsCanceled)
                    return false;
                return callback?.Invoke() == true;
            });
            return timer;
        }
    }

    public class Timer
    {
        public bool IsCanceled { get; private set; }

        /// <summary>
        /// Takes effect at the next tick, which returns false without calling the callback.
        /// </summary>
        public void Cancel() => IsCanceled = true;
    }
}
