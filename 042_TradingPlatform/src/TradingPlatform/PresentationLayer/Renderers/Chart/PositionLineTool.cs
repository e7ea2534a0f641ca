using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// A position's trading tool (written from the chart trading tools renderer, its only caller): drawn at the position's
    /// open price with its side and quantity.
    /// </summary>
    internal class PositionLineTool : TradingToolViewBase, ITradingToolVisualGroupingSupport
    {
        private readonly Position position;
        private readonly TradingToolBaseStyle style;

        public PositionLineTool(Position position, IGetOrderParameters orderParametersProvider, ChartTradingToolsRenderer renderer, TradingToolBaseStyle style, BracketsTradingToolStyle bracketsStyle)
            : base(position.Id)
        {
            this.position = position;
            this.style = style;
            this.Updated();
        }

        /// <summary>The position.</summary>
        public Position Position => this.position;

        protected override string PlateText => $"{this.position.Side} {this.position.Symbol?.FormatQuantity(this.position.Quantity, Chart.DisplayQuantityInLots)}";

        protected override bool IsBuy => this.position.Side == Side.Buy;

        protected override TradingToolBaseStyle Style => this.style;

        protected override Symbol Symbol => this.position.Symbol;

        public override void Updated() => this.Price = this.position.OpenPrice;
    }
}
