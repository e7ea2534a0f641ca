// Stand-in for the trading platform's API: a position's protective orders (the open orders of its account and symbol
// on the other side: a stop one is its stop loss, a limit one its take profit).
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class Position
    {
        public Order StopLoss => this.FindCloseOrder(b => b is OrderTypeBehavior.Stop or OrderTypeBehavior.StopLimit or OrderTypeBehavior.TrailingStop);

        public Order TakeProfit => this.FindCloseOrder(b => b is OrderTypeBehavior.Limit);

        private Order FindCloseOrder(System.Func<OrderTypeBehavior, bool> behavior) => Core.Instance.Orders.FirstOrDefault(o =>
            o.Connection == this.Connection && o.Account == this.Account && o.Symbol == this.Symbol && o.Side != this.Side &&
            o.OrderType != null && behavior(o.OrderType.Behavior));
    }
}
