/*
 * Owns the shared one-second timer and the terminal time zone and time format trackers. On each
 * timer tick it asks the time zone tracker whether the selected zone changed and raises
 * TimeZoneChanged when it did. The timer is not started here.
 */
using System;

namespace ExchangeTimesCore
{
    /// <summary>
    /// Describes the high-level behavior of a service of standard plugin controller
    /// </summary>
    internal class PluginControllerService : IDisposable
    {
        internal NotificationTimer Timer { get; private set; }
        internal TerminalTimeZoneTracker TerminalTimeZone { get; private set; }
        internal TimeFormatTracker TimeFormat { get; private set; }

        internal event Action TimeZoneChanged;
        internal event Action TimeFormatChanged;

        public PluginControllerService()
        {
            Timer = new NotificationTimer();
            Timer.Tick += OnTimerTick;
            TerminalTimeZone = new TerminalTimeZoneTracker();
            TimeFormat = new TimeFormatTracker();
        }

        private void OnTimerTick()
        {
            // HasChanged is implemented explicitly, hence the interface cast.
            if (((ITerminalSettingTracker)TerminalTimeZone).HasChanged())
                TimeZoneChanged?.Invoke();
        }

        public void Dispose()
        {
            Timer.Stop();
            Timer.Tick -= OnTimerTick;
            Timer.Dispose();
        }
    }
}
