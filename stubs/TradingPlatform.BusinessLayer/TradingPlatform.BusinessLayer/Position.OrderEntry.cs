// Stand-in for the trading platform's API: a position's price to close at, its fee, its protective orders (the open
// orders of its account and symbol on the other side: a stop one is its stop loss, a limit one its take profit) and
// the event of its change.
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class Position
    {
        public event Action<Position> Updated;

        /// <summary>The price the position closes at now: the bid for a long one, the ask for a short one.</summary>
        public double CurrentPrice => this.Symbol == null ? double.NaN : this.Side == Side.Buy ? this.Symbol.Bid : this.Symbol.Ask;

        public PnLItem Fee => this.PnL?.Fee;

        public Order StopLoss => this.FindCloseOrder(b => b is OrderTypeBehavior.Stop or OrderTypeBehavior.StopLimit or OrderTypeBehavior.TrailingStop);

        public Order TakeProfit => this.FindCloseOrder(b => b is OrderTypeBehavior.Limit);

        private Order FindCloseOrder(Func<OrderTypeBehavior, bool> behavior) => Core.Instance.Orders.FirstOrDefault(o =>
            o.Connection == this.Connection && o.Account == this.Account && o.Symbol == this.Symbol && o.Side != this.Side &&
            o.OrderType != null && behavior(o.OrderType.Behavior));

        private void OnUpdated() => this.Updated?.Invoke(this);
    }
}
