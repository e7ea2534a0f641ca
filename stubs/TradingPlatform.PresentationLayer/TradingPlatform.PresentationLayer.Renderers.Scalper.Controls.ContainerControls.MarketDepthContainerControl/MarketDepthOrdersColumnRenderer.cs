// Stand-in for the trading platform's API: the orders column of the market depth control: how many quotes make each level.
using Platform.Renderers.LadderView.Model;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Row;
using TradingPlatform.PresentationLayer.Renderers.Scalper;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl
{
    public class MarketDepthOrdersColumnRenderer : MarketDepthColumnBase
    {
        public MarketDepthOrdersColumnRenderer(ScalperGeneralSettings settings, MDDataModel model, ScalperDataItemType side)
            : base(settings, model, side) => this.Localize();

        public override void Localize() => this.Title = loc._("Orders");

        protected override string CellText(MarketDepthLevel level) => level.Quotes.ToString();
    }
}
