// Stand-in for the trading platform's API: the time of the book's last change, shown at the foot of the market depth's
// first visible column (above its ruler), as its display mode says.
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Model;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth;
using TradingPlatform.PresentationLayer.Renderers.Scalper;

namespace Platform.Renderers.LadderView.Renderers.MarketDepth.DateChange
{
    public class MarketDepthHeaderDateChangeRenderer : ScalperRendererBase
    {
        private readonly Level2ModelBase model;

        public MarketDepthHeaderDateChangeRenderer(Level2ModelBase model) => this.model = model;

        public DateTimeDisplayMode DataChangeDisplayMode { get; set; }

        public List<MarketDepthColumnBase> Columns { get; } = new List<MarketDepthColumnBase>();

        public string Text => this.model.LastUpdateTime == default ? string.Empty : this.model.LastUpdateTime.ToLocalTime().ToString(this.DataChangeDisplayMode switch
        {
            DateTimeDisplayMode.Date => "d",
            DateTimeDisplayMode.DateTime => "G",
            _ => "T",
        });

        public override void Draw(Graphics gr)
        {
            var column = this.Columns.FirstOrDefault(c => c.Visible && !c.IsSeparator);
            if (column == null || this.Text.Length == 0)
                return;
            var font = Resources.Fonts.Regular9F;
            using var brush = new SolidBrush(Application.Instance.Themes.SelectedTheme.SecondaryTextColor);
            gr.DrawString(this.Text, font, brush, column.Rectangle.X + 2, this.Rectangle.Bottom - this.model.Tick_HeightPixel - font.Height - 2);
        }
    }
}
