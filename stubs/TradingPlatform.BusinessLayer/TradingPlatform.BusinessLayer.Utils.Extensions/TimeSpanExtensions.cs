// Stand-in for the trading platform's API: formats a time span for people.
using System;
namespace TradingPlatform.BusinessLayer.Utils.Extensions
{
    public static partial class TimeSpanExtensions
    {
        /// <summary>"1d 02:03:04", "02:03:04" or "03:04"; negative spans get a minus sign.</summary>
        public static string ToReadable(this TimeSpan span)
        {
            string sign = span < TimeSpan.Zero ? "-" : string.Empty;
            span = span.Duration();
            if (span.Days > 0)
                return $"{sign}{span.Days}d {span:hh\\:mm\\:ss}";
            return span.Hours > 0 ? $"{sign}{span:hh\\:mm\\:ss}" : $"{sign}{span:mm\\:ss}";
        }
    }
}
