// Stand-in for the trading platform's API: the terminal's culture for dates, and a time of the selected time zone as
// the platform keeps it (UTC).
using System;
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public CultureInfo CultureInfo { get; set; } = CultureInfo.CurrentCulture;

        public DateTime ConvertTime(DateTime dateTime) => this.ConvertFromSelectedTimeZoneToUTC(dateTime);
    }
}
