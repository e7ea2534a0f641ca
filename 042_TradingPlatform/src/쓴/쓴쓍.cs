using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace 쓴
{
    /// <summary>
    /// An order's trading tool (written from the chart trading tools renderer, its only caller): drawn at the order's
    /// price (its trigger price for stop orders) with its side, quantity and type; dropped at another price, it modifies
    /// the order to that price.
    /// </summary>
    internal class 쓴쓍 : TradingToolViewBase, ITradingToolVisualGroupingSupport
    {
        private readonly IOrder order;
        private readonly IGetOrderParameters orderParametersProvider;
        private readonly ChartTradingToolsRenderer renderer;
        private readonly TradingToolBaseStyle style;
        private readonly BracketsTradingToolStyle bracketsStyle;

        public 쓴쓍(IOrder order, IGetOrderParameters orderParametersProvider, ChartTradingToolsRenderer renderer, TradingToolBaseStyle style, BracketsTradingToolStyle bracketsStyle)
            : base(order.Id)
        {
            this.order = order;
            this.orderParametersProvider = orderParametersProvider;
            this.renderer = renderer;
            this.style = style;
            this.bracketsStyle = bracketsStyle;
            this.Updated();
        }

        /// <summary>The order.</summary>
        public IOrder 쒖쒳 => this.order;

        public override bool AllowMove => true;

        protected override string PlateText =>
            $"{this.order.Side} {this.order.Symbol?.FormatQuantity(this.order.TotalQuantity, Chart.DisplayQuantityInLots)} {this.order.OrderType?.Name}";

        protected override bool IsBuy => this.order.Side == Side.Buy;

        protected override TradingToolBaseStyle Style => this.style;

        protected override Symbol Symbol => this.order.Symbol;

        private bool AtTriggerPrice => this.order.OrderType?.Behavior is OrderTypeBehavior.Stop or OrderTypeBehavior.StopLimit or OrderTypeBehavior.TrailingStop;

        public override void Updated() => this.Price = this.AtTriggerPrice ? this.order.TriggerPrice : this.order.Price;

        /// <summary>Takes the order's state again (one order's change can change how the others show).</summary>
        public void 쒊() => this.Updated();

        protected override void ApplyPrice(double price)
        {
            var parameters = new ModifyOrderRequestParameters(this.order) { SendingSource = this.renderer.Chart?.SendingSource };
            if (this.AtTriggerPrice)
                parameters.TriggerPrice = price;
            else
                parameters.Price = price;
            Core.Instance.ModifyOrder(parameters);
            this.Updated();
        }
    }
}
