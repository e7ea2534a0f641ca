// Stand-in for the trading platform's API: a UTC time shown in the terminal's selected time zone.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public DateTime ConvertFromUTCToSelectedTimeZone(DateTime dateTime)
            => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc), this.SelectedTimeZone.TimeZoneInfo);
    }
}
