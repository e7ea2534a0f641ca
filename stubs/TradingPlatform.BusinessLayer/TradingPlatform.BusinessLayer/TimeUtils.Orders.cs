// Stand-in for the trading platform's API: a UTC time as the terminal shows it, and its text (the selected time zone is the machine's).
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public DateTime ConvertFromUTCToSelectedTimeZone(DateTime dateTime) =>
            TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(dateTime, DateTimeKind.Utc), TimeZoneInfo.Local);

        /// <summary>A date and time as the terminal shows it.</summary>
        public string GetFormatedDateTime(DateTime dateTime) => dateTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
    }
}
