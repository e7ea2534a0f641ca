// Stand-in for the trading platform's API: dates and times of day as the user's selected time zone shows them.
using System;
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public string GetFormatedDate(DateTime dateTime) => dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        public string GetFormatedLongTime(TimeSpan time) => time.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture);

        public TimeSpan ConvertFromUTCToSelectedTimeZone(TimeSpan utcTimeOfDay) =>
            this.ConvertFromUTCToSelectedTimeZone(this.DateTimeUtcNow.Date + utcTimeOfDay).TimeOfDay;
    }
}
