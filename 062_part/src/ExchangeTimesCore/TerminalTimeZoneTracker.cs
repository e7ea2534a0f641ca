/*
 * Remembers the terminal's selected time zone and reports a change when Core's current selection
 * no longer equals it.
 */
using TradingPlatform.BusinessLayer;

namespace ExchangeTimesCore
{
    /// <summary>
    /// Provides solutions for tracking time changes based on different time zones
    /// </summary>
    internal class TerminalTimeZoneTracker : ITerminalSettingTracker
    {
        private TimeZone _timeZone;

        public TerminalTimeZoneTracker()
          => _timeZone = GetSelectedTimeZone();

        internal TimeZone GetSelectedTimeZone()
          => Core.Instance.TimeUtils.SelectedTimeZone;

        /// <summary>
        /// Current UTC time from Core, converted into the selected zone.
        /// </summary>
        internal System.DateTime GetCurrentTime()
          => Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(Core.Instance.TimeUtils.DateTimeUtcNow);

        bool ITerminalSettingTracker.HasChanged()
        {
            var now = GetSelectedTimeZone();

            if (!now.Equals(_timeZone))
            {
                // Storing the new zone makes HasChanged report each change only once.
                _timeZone = now;
                return true;
            }

            return false;
        }
    }
}
