// Stand-in for the trading platform's API: the separator between the bid and the ask columns of the market depth
// control: a line, with the spread between the best ask and the best bid in its first row.
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl;
using System.Drawing;
using Platform.Renderers.LadderView.Model;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Row;
using TradingPlatform.PresentationLayer.Renderers.Scalper;
using TradingPlatform.PresentationLayer.Renderers.Scalper.Model;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Separator
{
    public class MarketDepthSeparatorRender : MarketDepthColumnBase
    {
        public MarketDepthSeparatorRender(ScalperGeneralSettings settings, MDDataModel model)
            : base(settings, model, ScalperDataItemType.Spread)
        {
        }

        public override bool IsSeparator => true;

        /// <summary>The spread (best ask less best bid), in the first row only.</summary>
        protected override string CellText(MarketDepthLevel level) =>
            this.Model.Bids.Count == 0 || this.Model.Asks.Count == 0 ? string.Empty : this.Model.Symbol?.FormatPrice(this.Model.Asks[0].Price - this.Model.Bids[0].Price);

        public override void Draw(Graphics gr)
        {
            gr.DrawLine(this.Model.SeparatorDefaultPen, this.Rectangle.X, this.Rectangle.Y, this.Rectangle.X, this.Rectangle.Bottom);
            if (this.Model.Bids.Count == 0)
                return;
            using var text = new SolidBrush(Application.Instance.Themes.SelectedTheme.SecondaryTextColor);
            gr.DrawString(this.CellText(this.Model.Bids[0]), this.Settings.Font, text, this.Rectangle.X + 1, this.Rectangle.Y + 1);
        }
    }
}
