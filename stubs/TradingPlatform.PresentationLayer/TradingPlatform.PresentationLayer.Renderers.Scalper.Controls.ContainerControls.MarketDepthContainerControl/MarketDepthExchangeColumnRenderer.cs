// Stand-in for the trading platform's API: the exchange column of the market depth control: the exchange of each level.
using Platform.Renderers.LadderView.Model;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Row;
using TradingPlatform.PresentationLayer.Renderers.Scalper;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;

namespace TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl
{
    public class MarketDepthExchangeColumnRenderer : MarketDepthColumnBase
    {
        public MarketDepthExchangeColumnRenderer(ScalperGeneralSettings settings, MDDataModel model, ScalperDataItemType side)
            : base(settings, model, side) => this.Localize();

        public override void Localize() => this.Title = loc._("Exchange");

        protected override string CellText(MarketDepthLevel level) => level.Exchange;
    }
}
