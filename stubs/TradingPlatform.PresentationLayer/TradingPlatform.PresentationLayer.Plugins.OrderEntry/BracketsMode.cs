// Stand-in for the trading platform's API: how an order entry gives its brackets: one SL and one TP, or several by
// quantity (the views name the two modes by the order of their buttons).
namespace TradingPlatform.PresentationLayer.Plugins.OrderEntry
{
    public enum BracketsMode
    {
        Single,
        Multi,
        Multiple = Multi,
        TakeProfitStopLoss = Single,
        StopLossTakeProfit = Multi,
    }
}
