using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A bracket's trading tool (written from the chart trading tools renderer, its only caller): either an order's own
    /// stop loss or take profit (its parent order given), or a position's closing stop or limit order (that order given);
    /// drawn at the bracket's price; dropped at another price, it modifies the parent order's bracket or the closing order.
    /// </summary>
    internal class BracketLineTool : TradingToolViewBase, ITradingToolVisualGroupingSupport
    {
        private readonly IOrder parentOrder;
        private readonly IOrder closeOrder;
        private readonly ChartTradingToolsRenderer renderer;
        private readonly TradingToolBaseStyle style;
        public readonly bool isSl;

        public BracketLineTool(IOrder parentOrder, IOrder closeOrder, IGetOrderParameters orderParametersProvider, ChartTradingToolsRenderer renderer, bool isSl, TradingToolBaseStyle style)
            : base(parentOrder != null ? parentOrder.Id + (isSl ? Constants.Stop : Constants.Take) : closeOrder.Id)
        {
            this.parentOrder = parentOrder;
            this.closeOrder = closeOrder;
            this.renderer = renderer;
            this.isSl = isSl;
            this.style = style;
            this.Updated();
        }

        /// <summary>The order whose own bracket this is (none for a position's closing order).</summary>
        public IOrder ParentOrder => this.parentOrder;

        /// <summary>The position's closing order (none for an order's own bracket).</summary>
        public IOrder CloseOrder => this.closeOrder;

        /// <summary>The position that the closing order closes (found once the position is known).</summary>
        public Position Position { get; private set; }

        /// <summary>The bracket's side: a closing order's own, else against its parent order.</summary>
        public Side Side => this.closeOrder?.Side ?? (this.parentOrder.Side == Side.Buy ? Side.Sell : Side.Buy);

        public double TotalQuantity => this.closeOrder?.TotalQuantity ?? this.parentOrder.TotalQuantity;

        public override bool AllowMove => true;

        protected override string PlateText => $"{(this.isSl ? Constants.Stop : Constants.Take)} {this.Symbol?.FormatQuantity(this.TotalQuantity, Chart.DisplayQuantityInLots)}";

        protected override bool IsBuy => this.Side == Side.Buy;

        protected override TradingToolBaseStyle Style => this.style;

        protected override Symbol Symbol => (this.closeOrder ?? this.parentOrder).Symbol;

        private SlTpHolder Holder => this.isSl ? this.parentOrder?.StopLoss : this.parentOrder?.TakeProfit;

        public override void Updated()
        {
            if (this.closeOrder != null)
            {
                this.Position = Core.Instance.Positions.FirstOrDefault(p => p.Id == this.closeOrder.PositionId);
                this.Price = this.isSl ? this.closeOrder.TriggerPrice : this.closeOrder.Price;
                return;
            }
            var holder = this.Holder;
            if (holder == null)
                return;
            // An offset bracket stands that many ticks from its order's price, toward loss for a stop loss.
            double direction = (this.parentOrder.Side == Side.Buy) == this.isSl ? -1 : 1;
            this.Price = holder.PriceMeasurement == PriceMeasurement.Offset
                ? this.parentOrder.Price + direction * holder.Price * this.parentOrder.Symbol.TickSize
                : holder.Price;
        }

        protected override void ApplyPrice(double price)
        {
            if (this.closeOrder != null)
            {
                var parameters = new ModifyOrderRequestParameters(this.closeOrder) { SendingSource = this.renderer.Chart?.SendingSource };
                if (this.isSl)
                    parameters.TriggerPrice = price;
                else
                    parameters.Price = price;
                Core.Instance.ModifyOrder(parameters);
            }
            else
            {
                var parameters = new ModifyOrderRequestParameters(this.parentOrder) { SendingSource = this.renderer.Chart?.SendingSource };
                if (this.isSl)
                    parameters.StopLoss = SlTpHolder.CreateSL(price);
                else
                    parameters.TakeProfit = SlTpHolder.CreateTP(price);
                Core.Instance.ModifyOrder(parameters);
            }
            this.Updated();
        }
    }
}
