// Stand-in for the trading platform's API: the orders column of the market depth control: the quantity that the user's working orders hold at each level.
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl;
using Platform.Renderers.LadderView.Model;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Row;
using TradingPlatform.PresentationLayer.Renderers.Scalper;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;
using System.Linq;

namespace Platform.Renderers.LadderView.Renderers.MarketDepth.OrderButton
{
    public class MarketDepthEditColumnRenderer : MarketDepthColumnBase
    {
        public MarketDepthEditColumnRenderer(ScalperGeneralSettings settings, MDDataModel model, ScalperDataItemType side)
            : base(settings, model, side) => this.Localize();

        public override void Localize() => this.Title = loc._("My orders");

        protected override string CellText(MarketDepthLevel level) => this.FormatSize(Core.Instance.Orders.Where(o => o.Symbol == this.Model.Symbol && o.Price == level.Price && o.Side == (this.Side == ScalperDataItemType.Bid ? TradingPlatform.BusinessLayer.Side.Buy : TradingPlatform.BusinessLayer.Side.Sell)).Sum(o => o.TotalQuantity - o.FilledQuantity));
    }
}
