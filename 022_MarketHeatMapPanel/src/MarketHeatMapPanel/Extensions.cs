/*
 * Builds the localized option lists for the grouping, metric and color-or-chart selectors,
 * converts option lists into select items, and derives a string key for a symbol. Each option
 * pairs a title translated in the heat map group with an integer. For grouping and metric, that
 * integer is the enum member's own number, so a chosen value casts straight back to the enum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins.ViewControllers;

namespace MarketHeatMapPanel
{
    static class TypeExtensions
    {
        internal static List<ComboItem> GetTreeModeItems()
        {
            return new List<ComboItem>
            {
                new ComboItem(loc._(ViewMode.Moniker.GetDescription(), null, Strings.LocGroup_HeatMap), (int)ViewMode.Moniker),
                new ComboItem(loc._(ViewMode.Sector.GetDescription(), null, Strings.LocGroup_HeatMap), (int)ViewMode.Sector),
            };
        }

        internal static List<ComboItem> GetMetricTypeItems()
        {
            return new List<ComboItem>
            {
                new ComboItem(loc._(MetricType.Last.GetDescription(), null, Strings.LocGroup_HeatMap), (int)MetricType.Last),
                new ComboItem(loc._(MetricType.MarketCap.GetDescription(), null, Strings.LocGroup_HeatMap), (int)MetricType.MarketCap),
            };
        }

        /// <summary>
        /// These values have no enum behind them: 0 stands for the color option and 1 for the chart
        /// option.
        /// </summary>
        internal static List<ComboItem> GetChartSwitchItems()
        {
            return new List<ComboItem>
            {
                new ComboItem(loc._(Strings.General_Color, null, Strings.LocGroup_HeatMap), 0),
                new ComboItem(loc._(Strings.General_Chart, null, Strings.LocGroup_HeatMap), 1),
            };
        }
    }

    static class Extensions
    {
        /// <summary>
        /// The items as the list that a drop-down or a selector setting is given.
        /// </summary>
        public static List<ComboItem> GetDataSelect(this ComboItem[] source) => source.ToList();

        public static List<SelectItem> ToSelectItemList(this List<ComboItem> source)
        {
            // A null list yields null rather than an empty list, so callers must still check the
            // result.
            if (source == null)
                return null;

            return source.Select(c => new SelectItem(c.Title, c.Value)).ToList();
        }

        public static string CreateUniqueId(this Symbol symbol)
        {
            if (symbol == null)
                return String.Empty;

            // Joining the id and the connection id through the separator turns one symbol id seen
            // on two connections into two distinct keys.
            return symbol.Id + Strings.Underscore + symbol.ConnectionId;
        }
    }
}
