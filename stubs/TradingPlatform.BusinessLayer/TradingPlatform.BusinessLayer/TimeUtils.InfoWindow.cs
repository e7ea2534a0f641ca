// Stand-in for the trading platform's API: a UTC time shown in a given time zone.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public DateTime ConvertFromUTCToTimeZone(DateTime dateTime, TimeZone timeZone)
            => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc), (timeZone ?? this.SelectedTimeZone).TimeZoneInfo);
    }
}
