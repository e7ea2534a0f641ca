// Stand-in for the trading platform's API: a date and time as the terminal shows it.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public string GetFormatedDateTime(DateTime dateTime) => dateTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
    }
}
