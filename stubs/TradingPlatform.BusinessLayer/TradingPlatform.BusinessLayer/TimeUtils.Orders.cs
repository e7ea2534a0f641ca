// Stand-in for the trading platform's API: a time's text as the terminal shows it.
using System;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class TimeUtils
    {
        /// <summary>A date and time as the terminal shows it.</summary>
        public string GetFormatedDateTime(DateTime dateTime) => dateTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
    }
}
