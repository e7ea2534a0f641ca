// Stand-in for the trading platform's API: a time zone that the user can pick for the terminal, over the system's
// TimeZoneInfo.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class TimeZone
    {
        public TimeZone(TimeZoneType type, TimeZoneInfo timeZoneInfo)
        {
            this.Type = type;
            this.TimeZoneInfo = timeZoneInfo ?? TimeZoneInfo.Local;
        }

        public TimeZoneType Type { get; }

        public TimeZoneInfo TimeZoneInfo { get; }

        /// <summary>The zone's offset from UTC, e.g. "UTC+02:00".</summary>
        public static string ShortName(TimeZone timeZone)
        {
            var offset = timeZone.TimeZoneInfo.BaseUtcOffset;
            return "UTC" + (offset < TimeSpan.Zero ? "-" : "+") + offset.ToString(@"hh\:mm");
        }

        /// <summary>The places of the zone: its display name without the leading "(UTC...)".</summary>
        public static string Cities(TimeZone timeZone)
        {
            string name = timeZone.TimeZoneInfo.DisplayName ?? timeZone.TimeZoneInfo.Id;
            int i = name.StartsWith("(") ? name.IndexOf(") ", StringComparison.Ordinal) : -1;
            return i < 0 ? name : name.Substring(i + 2);
        }

        public override string ToString() => ShortName(this) + " " + Cities(this);
    }
}
