// Stand-in for the trading platform's API: a date (without its time) as the platform writes it.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        public string GetFormatedDate(DateTime dateTime) => dateTime.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
    }
}
