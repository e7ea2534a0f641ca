// Stand-in for the trading platform's API: the ladder's trading operations on its symbol and account: an order of a
// kind placed with the panel's current order parameters (the order entry's quantity), the working orders cancelled
// by a rule, the position closed, reversed or protected at its open price.
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public abstract partial class ScalperControlBase
    {
        /// <summary>Places an order of that behaviour (market, limit, stop) at the price through the panel.</summary>
        public bool PlaceOrder(Side side, OrderTypeBehavior behavior, double price = double.NaN, double quantity = double.NaN)
        {
            var orderType = this.symbol?.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault(t => t.Behavior == behavior);
            if (orderType == null || !this.IsTradingAllowed || this.VisualTradingController?.CurrentPlaceOrderParameters(orderType) is not PlaceOrderRequestParameters parameters)
                return false;
            parameters.Symbol = this.symbol;
            parameters.Account ??= this.account;
            parameters.OrderTypeId = orderType.Id;
            parameters.Side = side;
            if (behavior == OrderTypeBehavior.Stop)
                parameters.TriggerPrice = price;
            else
                parameters.Price = price;
            if (!double.IsNaN(quantity))
                parameters.Quantity = quantity;
            parameters.SendingSource = this.VisualTradingController.SendingSource;
            return this.VisualTradingController.TryPlaceOrder(parameters);
        }

        /// <summary>The working orders of the ladder's symbol and account.</summary>
        public Order[] WorkingOrders => this.symbol == null ? Array.Empty<Order>()
            : Core.Instance.Orders.Where(o => o.Symbol == this.symbol && o.Account == this.account).ToArray();

        /// <summary>The open positions of the ladder's symbol and account.</summary>
        public Position[] OpenPositions => this.symbol == null ? Array.Empty<Position>()
            : Core.Instance.Positions.Where(p => p.Symbol == this.symbol && p.Account == this.account).ToArray();

        public void CancelOrders(Func<Order, bool> rule)
        {
            foreach (var order in this.WorkingOrders.Where(rule))
                order.Cancel();
        }

        /// <summary>Cancels the order of that side nearest to (or furthest from) the market.</summary>
        public void CancelOrder(Side side, bool closest)
        {
            double market = side == Side.Buy ? this.symbol?.Bid ?? double.NaN : this.symbol?.Ask ?? double.NaN;
            var orders = this.WorkingOrders.Where(o => o.Side == side).OrderBy(o => Math.Abs((double.IsNaN(o.Price) ? o.TriggerPrice : o.Price) - market)).ToList();
            (closest ? orders.FirstOrDefault() : orders.LastOrDefault())?.Cancel();
        }

        public void ClosePositions()
        {
            foreach (var position in this.OpenPositions)
                position.Close();
        }

        public void ReversePositions()
        {
            if (this.symbol != null)
                Core.Instance.AdvancedTradingOperations.ReversePosition(this.symbol, this.account, this.VisualTradingController?.SendingSource);
        }

        /// <summary>Places a stop at each position's open price (the platform's break-even).</summary>
        public void PlaceBreakevenStops()
        {
            foreach (var position in this.OpenPositions)
                Core.Instance.AdvancedTradingOperations.BreakEven(position, 0, this.VisualTradingController?.SendingSource);
        }
    }
}
