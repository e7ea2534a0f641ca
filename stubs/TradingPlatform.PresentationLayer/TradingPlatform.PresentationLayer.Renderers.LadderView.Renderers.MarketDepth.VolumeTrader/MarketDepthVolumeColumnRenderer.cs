// Stand-in for the trading platform's API: the size column of the market depth control: each level's size, and the side's size in the ruler.
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl;
using Platform.Renderers.LadderView.Model;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Row;
using TradingPlatform.PresentationLayer.Renderers.Scalper;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;
using System.Linq;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.VolumeTrader
{
    public class MarketDepthVolumeColumnRenderer : MarketDepthColumnBase
    {
        public MarketDepthVolumeColumnRenderer(ScalperGeneralSettings settings, MDDataModel model, ScalperDataItemType side)
            : base(settings, model, side) => this.Localize();

        public override void Localize() => this.Title = loc._("Size");

        protected override string CellText(MarketDepthLevel level) => this.FormatSize(level.Size);

        /// <summary>The size of the whole side, shown in the bottom ruler.</summary>
        public override string TotalText => this.FormatSize(this.Model.Levels(this.Side == ScalperDataItemType.Bid).Sum(l => l.Size));
    }
}
