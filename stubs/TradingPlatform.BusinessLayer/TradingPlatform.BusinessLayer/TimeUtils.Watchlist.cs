// Stand-in for the trading platform's API: a time of day shown with seconds.
using System;
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public string GetFormatedLongTime(DateTime time) => time.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
