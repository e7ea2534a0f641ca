using System;
using TradingPlatform.BusinessLayer;

namespace OptionAnalyticsPanel.Business
{
    internal static class OptionMath
    {
        /// <summary>
        /// Whole calendar days from today (the platform's time) to the expiration; 0 once it has passed.
        /// </summary>
        internal static int CalculateDaysToExpire(DateTime expiration) =>
            Math.Max(0, (expiration.Date - Core.Instance.TimeUtils.DateTimeUtcNow.Date).Days);
    }
}
