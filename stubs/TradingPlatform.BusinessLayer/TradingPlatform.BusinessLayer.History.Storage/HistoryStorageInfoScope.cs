// Stand-in for the trading platform's API: what a history store is asked about a description: its stored ranges or
// the bounds and count of its items.
namespace TradingPlatform.BusinessLayer.History.Storage
{
    public enum HistoryStorageInfoScope
    {
        Range,
        Bounds,
    }
}
