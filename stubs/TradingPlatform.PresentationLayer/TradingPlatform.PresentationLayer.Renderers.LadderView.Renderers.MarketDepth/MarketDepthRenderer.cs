// Stand-in for the trading platform's API: the band above the market depth's header: the bid side's and the ask side's
// total size, as a bar split between the two.
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Model;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Scalper;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth
{
    public class MarketDepthRenderer : ScalperRendererBase
    {
        private readonly ScalperGeneralSettings settings;
        private readonly Level2ModelBase model;

        public MarketDepthRenderer(ScalperGeneralSettings settings, Level2ModelBase model)
        {
            this.settings = settings;
            this.model = model;
        }

        public override void Draw(Graphics gr)
        {
            double bids = this.model.Bids.Sum(l => l.Size), asks = this.model.Asks.Sum(l => l.Size);
            if (bids + asks <= 0)
                return;
            var theme = Application.Instance.Themes.SelectedTheme;
            int bidWidth = (int)(this.Rectangle.Width * bids / (bids + asks));
            using var buy = new SolidBrush(theme.BuyColor);
            using var sell = new SolidBrush(theme.SellColor);
            using var text = new SolidBrush(theme.PrimaryTextColor);
            gr.FillRectangle(buy, this.Rectangle.X, this.Rectangle.Y, bidWidth, this.Rectangle.Height);
            gr.FillRectangle(sell, this.Rectangle.X + bidWidth, this.Rectangle.Y, this.Rectangle.Width - bidWidth, this.Rectangle.Height);
            gr.DrawString(this.model.Symbol?.FormatQuantity(bids) ?? bids.ToString(), this.settings.Font, text, this.Rectangle.X + 2, this.Rectangle.Y + 2);
            var asksText = this.model.Symbol?.FormatQuantity(asks) ?? asks.ToString();
            gr.DrawString(asksText, this.settings.Font, text, this.Rectangle.Right - gr.MeasureString(asksText, this.settings.Font).Width - 2, this.Rectangle.Y + 2);
        }
    }
}
