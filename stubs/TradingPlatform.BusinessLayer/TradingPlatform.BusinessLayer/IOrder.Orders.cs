// Stand-in for the trading platform's API: what an order and a historical order share (what a new order can be made
// from).
namespace TradingPlatform.BusinessLayer
{
    public partial interface IOrder
    {
        Symbol Symbol { get; }
        Side Side { get; }
        string OrderTypeId { get; }
        OrderType OrderType { get; }
        double Price { get; }
        double TriggerPrice { get; }
        double TotalQuantity { get; }
        TimeInForce TimeInForce { get; }
    }
}
