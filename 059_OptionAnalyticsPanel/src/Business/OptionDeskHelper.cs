using System;
using TradingPlatform.BusinessLayer.Utils;

namespace OptionAnalyticsPanel.Business
{
    internal static class OptionDeskHelper
    {
        /// <summary>
        /// A greek as the desk and the position groups show it: four decimals.
        /// </summary>
        internal static string FormatGreek(double value) => value.Format(4, false);

        /// <summary>
        /// The expiration as the desk's group column keeps it: its ticks first, so that the groups sort by date (the
        /// table shows it without them, Converter.GetDisplayUniqueId).
        /// </summary>
        internal static string FormatValueByTick(DateTime expiration) => Converter.TrimDate(expiration);
    }
}
