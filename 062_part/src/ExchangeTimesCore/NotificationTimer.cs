/*
 * Raises Tick on each one-second elapse of a repeating System.Timers.Timer, and MinuteChanged when
 * that elapse falls on second 0 of the UTC clock; nothing fires until Start is called.
 */
using System;
using TradingPlatform.BusinessLayer;

namespace ExchangeTimesCore
{
    /// <summary>
    /// Provides timer notification events to the application
    /// </summary>
    internal class NotificationTimer : IDisposable
    {
        private readonly System.Timers.Timer _timer;

        internal event Action MinuteChanged;

        internal event Action Tick;

        public NotificationTimer()
        {
            _timer = new System.Timers.Timer { Interval = 1000, AutoReset = true };
            _timer.Elapsed += OnTimerElapsed;
        }

        private void OnTimerElapsed(object sender, System.Timers.ElapsedEventArgs args)
        {
            // Handler exceptions are logged, not rethrown, so a failing Tick handler skips
            // MinuteChanged for that elapse while the timer keeps running.
            try
            {
                Tick?.Invoke();

                bool zero = DateTime.UtcNow.TimeOfDay.Seconds == 0;
                if (zero)
                    MinuteChanged?.Invoke();
            }
            catch (Exception e)
            {
                Core.Instance.Loggers.Log(e);
            }
        }

        /// <summary>
        /// Activate event timer
        /// </summary>
        internal void Start()
          => _timer.Start();

        /// <summary>
        /// Deactivate event timer
        /// </summary>
        internal void Stop()
          => _timer.Stop();

        public void Dispose()
        {
            _timer.Stop();
            _timer.Elapsed -= OnTimerElapsed;
            _timer.Dispose();
        }
    }
}
