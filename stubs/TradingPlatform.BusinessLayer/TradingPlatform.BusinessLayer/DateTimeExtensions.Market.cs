// Stand-in for the trading platform's API: a UTC time in the terminal's selected time zone.
using System;

namespace TradingPlatform.BusinessLayer
{
    public static partial class DateTimeExtensions
    {
        public static DateTime ToSelectedTimeZone(this DateTime dateTime) => Core.Instance.TimeUtils.ConvertFromUTCToSelectedTimeZone(dateTime);
    }
}
