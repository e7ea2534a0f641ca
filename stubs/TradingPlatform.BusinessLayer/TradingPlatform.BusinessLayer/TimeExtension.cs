// Stand-in for the trading platform's API: the platform's default time format (the user's culture's long time).
using System.Globalization;

namespace TradingPlatform.BusinessLayer
{
    public static partial class TimeExtension
    {
        public static string DefaultTimeFormat() => CultureInfo.CurrentUICulture.DateTimeFormat.LongTimePattern;
    }
}
