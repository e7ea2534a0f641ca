// Stand-in for the trading platform's API: what the orders panel shows of any order (working, local or historical): its
// state, fills, stop loss and take profit, times, group, comment and position. What an order kind doesn't have (a
// historical order's brackets and position, its updates) reads as none.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial interface IOrder
    {
        string ConnectionId { get; }
        double FilledQuantity { get; }
        double RemainingQuantity { get; }
        OrderStatus Status { get; }
        string OriginalStatus { get; }
        DateTime ExpirationTime { get; }
        DateTime LastUpdateTime { get; }
        string GroupId { get; }
        string Comment { get; }
        double AverageFillPrice { get; }
        AdditionalInfoCollection AdditionalInfo { get; }
        string PositionId => null;
        SlTpHolder[] StopLossItems => Array.Empty<SlTpHolder>();
        SlTpHolder[] TakeProfitItems => Array.Empty<SlTpHolder>();
        SlTpHolder StopLoss => this.StopLossItems.Length > 0 ? this.StopLossItems[0] : null;
        SlTpHolder TakeProfit => this.TakeProfitItems.Length > 0 ? this.TakeProfitItems[0] : null;

        double GetExecutionPrice();

        event Action<IOrder> Updated
        {
            add { }
            remove { }
        }
    }
}
