// Stand-in for the trading platform's API: what the ladder hands its quantity columns for orders placed by the mouse:
// the order type of a click (the symbol's limit type), closing the open positions at a price (a limit order of the
// other side for each position's quantity), the reduce-only mode, and the mouse's leaving handed on to the columns.
using System;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Internal;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper
{
    public abstract partial class ScalperControlBase : IOrderTypeProvider, IClosableAtPrice
    {
        /// <summary>Orders placed from the ladder only reduce the position.</summary>
        public bool ReduceOnlyMode { get; set; }

        public OrderType OrderType => this.symbol?.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Limit);

        /// <summary>The mouse left the control: its renderers are told.</summary>
        protected virtual void ProcessMouseLeave(EventArgs e)
        {
            foreach (var renderer in this.Renderers.ToList())
                renderer.ProcessMouseLeave(e);
            this.RedrawBuffer();
        }

        public void Close(double price)
        {
            foreach (var position in this.OpenPositions)
                this.PlaceOrder(position.Side == Side.Buy ? Side.Sell : Side.Buy, OrderTypeBehavior.Limit, price, position.Quantity);
        }
    }
}
