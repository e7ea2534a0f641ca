// Stand-in for the trading platform's API: the kinds of the user's own hotkeys (one that opens a symbol, one that sets
// an interval, one over the historical data, one over the info widget).
namespace TradingPlatform.PresentationLayer.Plugins.Hotkeys.Custom
{
    public enum CustomHotkeysType
    {
        Symbol,
        Interval,
        HistoricalData,
        InfoWidget,
    }
}
