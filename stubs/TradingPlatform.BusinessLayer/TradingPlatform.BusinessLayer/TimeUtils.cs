// Stand-in for the trading platform's API: the platform's clock and time zone conversions (the selected time zone is the machine's).
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public DateTime DateTimeUtcNow => DateTime.UtcNow;

        public DateTime ConvertFromSelectedTimeZoneToUTC(DateTime dateTime) => dateTime.Kind == DateTimeKind.Utc
            ? dateTime
            : TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(dateTime, DateTimeKind.Unspecified), TimeZoneInfo.Local);
    }
}
