using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace OptionAnalyticsPanel.Business
{
    internal static class XYChartsHelper
    {
        /// <summary>
        /// The analyzer's chart types as drop-down items (their value is the type's number).
        /// </summary>
        internal static List<ComboItem> GetComboViewItems() =>
            System.Enum.GetValues(typeof(OptionAnalyticsChartType)).Cast<OptionAnalyticsChartType>()
                .Select(type => new ComboItem(loc._(type.ToString().ToUpper()), (int)type)).ToList();
    }

    internal static class WhatIfDropDownItems
    {
        /// <summary>
        /// What the what-if lines change: the price (volatility) or the time until expiry.
        /// </summary>
        internal static List<ComboItem> GetItems() => new List<ComboItem>
        {
            new ComboItem(loc._("Price Change"), (int)WhatIfType.PriceChange),
            new ComboItem(loc._("Time Until Expiry"), (int)WhatIfType.TimeChange),
        };
    }

    internal static class OptionAnalyticsData
    {
        /// <summary>
        /// Which options the smile shows: calls and puts, calls, puts, or those out of the money.
        /// </summary>
        internal static List<ComboItem> PutCallModeComboItems { get; } =
            System.Enum.GetValues(typeof(OptionAnalyticsPutCallMode)).Cast<OptionAnalyticsPutCallMode>()
                .Select(mode => new ComboItem(loc._(mode.ToString()), (int)mode)).ToList();
    }
}
