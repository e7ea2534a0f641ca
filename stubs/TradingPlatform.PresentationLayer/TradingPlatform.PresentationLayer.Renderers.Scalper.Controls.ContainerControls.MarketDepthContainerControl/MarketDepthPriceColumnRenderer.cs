// Stand-in for the trading platform's API: the price column of the market depth control: each level's price.
using Platform.Renderers.LadderView.Model;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Row;
using TradingPlatform.PresentationLayer.Renderers.Scalper;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl
{
    public class MarketDepthPriceColumnRenderer : MarketDepthColumnBase
    {
        public MarketDepthPriceColumnRenderer(ScalperGeneralSettings settings, MDDataModel model, ScalperDataItemType side)
            : base(settings, model, side) => this.Localize();

        public override void Localize() => this.Title = loc._("Price");

        protected override string CellText(MarketDepthLevel level) => this.Model.Symbol?.FormatPrice(level.Price) ?? level.Price.ToString();
    }
}
