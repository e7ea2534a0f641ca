// Stand-in for the trading platform's API: a trading object's side, as each kind of trading object holds it.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class TradingObject
    {
        Side ITradingObject.Side => this switch
        {
            Order order => order.Side,
            Position position => position.Side,
            Trade trade => trade.Side,
            OrderHistory orderHistory => orderHistory.Side,
            _ => default
        };
    }
}
