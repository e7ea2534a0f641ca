// Stand-in for the trading platform's API: a time of day shown in hours and minutes, or with seconds and milliseconds.
using System;
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public string GetFormatedShortTime(DateTime time) => time.ToString("HH:mm", CultureInfo.InvariantCulture);

        public string GetFormatedLongTimeWithMilliseconds(DateTime time) => time.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture);
    }
}
