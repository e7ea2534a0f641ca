// Stand-in for the trading platform's API: an alert monitor on a symbol's price (its condition compares the symbol with a
// price), which the charts of that symbol show as a horizontal line at that price.
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Plugins.Abstractions.CustomActions.AlertMonitors
{
    public partial interface IPriceAlertMonitor : IAlertMonitor
    {
        Symbol CurrentSymbol { get; }

        double Price { get; }
    }
}
