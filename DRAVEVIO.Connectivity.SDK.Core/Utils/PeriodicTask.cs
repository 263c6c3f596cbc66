/*
 * Runs an optional callback repeatedly at a fixed interval using an auto-resetting
 * System.Timers.Timer. The timer's Elapsed handler invokes the callback on a thread-pool thread.
 */
using System;
using System.Timers;

namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    internal class PeriodicTask
    {
        private readonly Timer _timer;
        private readonly Action _tick;

        public bool IsRunning => _timer?.Enabled ?? false;

        public PeriodicTask(TimeSpan interval, Action tick = null)
        {
            // A zero or negative interval creates no timer, so Start, Stop and Restart do nothing
            // and IsRunning stays false.
            if (interval.TotalMilliseconds > 0)
            {
                _timer = new Timer(interval.TotalMilliseconds);
                _timer.AutoReset = true;
                _timer.Elapsed += OnTimerElapsed;
                _tick = tick;
            }
        }

        public void Start()
        {
            _timer?.Start();            
        }

        public void Stop()
        {
            _timer?.Stop();            
        }

        public void Restart()
        {
            Stop();
            Start();
        }

        private void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            _tick?.Invoke();            
        }
    }
}
