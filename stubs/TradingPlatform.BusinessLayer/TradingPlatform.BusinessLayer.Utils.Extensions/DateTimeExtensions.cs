// Stand-in for the trading platform's API: a time given in the user's selected time zone, in UTC.
using System;

namespace TradingPlatform.BusinessLayer.Utils.Extensions
{
    public static partial class DateTimeExtensions
    {
        public static DateTime FromSelectedTimeZoneToUtc(this DateTime dateTime) => Core.Instance.TimeUtils.ConvertFromSelectedTimeZoneToUTC(dateTime);
    }
}
