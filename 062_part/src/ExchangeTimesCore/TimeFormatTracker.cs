/*
 * Tracks whether the current culture's short time pattern counts as 12-hour or 24-hour and reports
 * when that result changes.
 */
using System;
using ExchangeTimesPanel;

namespace ExchangeTimesCore
{
    /// <summary>
    /// Provides time format data depending on current culture
    /// </summary>
    internal class TimeFormatTracker : ITerminalSettingTracker
    {
        private const string HourFormatSymbol = "h";
        private TimeFormat _format;

        public TimeFormatTracker()
            => _format = GetTimeFormat();

        internal TimeFormat GetTimeFormat()
        {
            // A pattern containing the value returned here gives Hours12 and any other gives
            // Hours24; the culture is read again on every call.
            if (System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains(a.k.쒰()))
                return TimeFormat.Hours12;

            return TimeFormat.Hours24;
        }

        bool ITerminalSettingTracker.HasChanged()
        {
            var now = GetTimeFormat();

            var changed = !now.Equals(_format);
            if (changed)
                _format = now;

            return changed;
        }
    }
}
