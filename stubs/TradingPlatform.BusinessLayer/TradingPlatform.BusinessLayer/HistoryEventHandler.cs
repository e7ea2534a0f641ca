// Stand-in for the trading platform's API: the handler of a history processor's events.
namespace TradingPlatform.BusinessLayer
{
    public delegate void HistoryEventHandler(object sender, HistoryEventArgs e);
}
