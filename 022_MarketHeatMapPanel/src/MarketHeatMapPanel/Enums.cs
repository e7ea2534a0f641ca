/*
 * Defines the heat map's grouping modes and metrics; each member's description key supplies its
 * localized label, and its number becomes the selector value.
 */
using System.ComponentModel;
using TradingPlatform.BusinessLayer;

namespace MarketHeatMapPanel
{
    public enum ViewMode
    {
        [Description(Strings.Sector)]
        Sector = 1,

        [Description(Strings.Moniker)]
        Moniker = 0
    }

    public enum MetricType
    {
        [Description(Strings.Last)]
        Last = 0,

        [Description(Strings.MarketCap)]
        MarketCap = 1
    }
}
