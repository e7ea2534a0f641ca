// Stand-in for the trading platform's API: whether a protective order is a stop loss or a take profit.
namespace TradingPlatform.BusinessLayer
{
    public enum CloseOrderType
    {
        SL,
        TP,
        StopLoss = SL,
        TakeProfit = TP,
        CloseOwnOrder = SL,
        CloseOnCounterorder = TP,
    }
}
