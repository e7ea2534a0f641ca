// Stand-in for the trading platform's API: a UTC time shown in the terminal's selected time zone, and a date with its
// short time as the terminal writes it.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public DateTime ConvertFromUTCToSelectedTimeZone(DateTime dateTime)
            => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc), this.SelectedTimeZone.TimeZoneInfo);

        public string GetFormatedDateShortTime(DateTime dateTime) => dateTime.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
    }
}
