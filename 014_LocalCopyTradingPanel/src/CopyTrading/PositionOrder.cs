/*
 * Presents an open Position through the IOrder interface as an order that is already filled at
 * market. Identity, account, symbol, side, additional info, connection and state are read from the
 * position. The full position quantity counts as filled, with nothing remaining, and the open
 * price serves as both price and average fill price. Fields that only orders have, such as trigger
 * price, trail offset, group id, position id and stop loss or take profit, return NaN, null or
 * empty arrays.
 */
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace LocalCopyTradingPanel.CopyTrading ;

internal class PositionOrder : IOrder
{
    private readonly Position position;

    public PositionOrder(Position position)
    {
        this.position = position;
    }

    public string Id => ((TradingObject)this.position).Id;
    public Account Account => ((TradingObject)this.position).Account;
    public Symbol Symbol => ((TradingObject)this.position).Symbol;
    public Side Side => ((TradingObject)this.position).Side;
    public string Comment => null;
    public AdditionalInfoCollection AdditionalInfo => ((TradingObject)this.position).AdditionalInfo;
    public string UniqueId => ((BusinessObject)this.position).UniqueId;
    public string GroupId => null;
    public double TotalQuantity => this.position.Quantity;

    /// <summary>
    /// Takes the first order type on the symbol whose behavior is Market. If the symbol offers
    /// none, this is null, and so is OrderTypeId.
    /// </summary>
    public OrderType OrderType => ((TradingObject)this.position).Symbol.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault(static type => type.Behavior == OrderTypeBehavior.Market);
    public double Price => this.position.OpenPrice;
    public double TriggerPrice => double.NaN;
    public double TrailOffset => double.NaN;
    /// <summary>
    /// Always Opened, whatever the position's state.
    /// </summary>
    public OrderStatus Status => OrderStatus.Opened;
    /// <summary>
    /// The open time is used, so this value does not change when the position is updated.
    /// </summary>
    public DateTime LastUpdateTime => this.position.OpenTime;
    public string PositionId => null;
    public SlTpHolder StopLoss => null;
    public SlTpHolder TakeProfit => null;
    public SlTpHolder[] StopLossItems => Array.Empty<SlTpHolder>();
    public SlTpHolder[] TakeProfitItems => Array.Empty<SlTpHolder>();
    public string ConnectionId => ((BusinessObject)this.position).ConnectionId;
    public string OrderTypeId => this.OrderType?.Id;
    public TimeInForce TimeInForce => TimeInForce.Default;
    public DateTime ExpirationTime => default;
    public BusinessObjectState State => ((BusinessObject)this.position).State;
    public double RemainingQuantity => 0;
    public double FilledQuantity => this.position.Quantity;
    public string OriginalStatus => null;
    public double AverageFillPrice => this.position.OpenPrice;

    public event Action<IOrder> Updated;
}
