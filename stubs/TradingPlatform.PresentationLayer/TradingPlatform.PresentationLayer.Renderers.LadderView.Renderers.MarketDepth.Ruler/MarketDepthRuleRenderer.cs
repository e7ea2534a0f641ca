// Stand-in for the trading platform's API: the ruler at the bottom of the market depth's rows: under each visible column,
// what it sums up (the side's size under the size columns).
using TradingPlatform.PresentationLayer.Renderers.Scalper.Controls.ContainerControls.MarketDepthContainerControl;
using System.Collections.Generic;
using System.Drawing;
using TradingPlatform.PresentationLayer.Renderers.LadderView.Model;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Scalper;

namespace TradingPlatform.PresentationLayer.Renderers.LadderView.Renderers.MarketDepth.Ruler
{
    public class MarketDepthRuleRenderer : ScalperRendererBase
    {
        private readonly ScalperGeneralSettings settings;
        private readonly Level2ModelBase model;
        private readonly List<MarketDepthColumnBase> columns;

        public MarketDepthRuleRenderer(ScalperGeneralSettings settings, Level2ModelBase model, List<MarketDepthColumnBase> columns)
        {
            this.settings = settings;
            this.model = model;
            this.columns = columns;
        }

        public override void Draw(Graphics gr)
        {
            var theme = Application.Instance.Themes.SelectedTheme;
            using var back = new SolidBrush(theme.PrimaryBackColor);
            using var text = new SolidBrush(theme.PrimaryTextColor);
            gr.FillRectangle(back, this.Rectangle);
            foreach (var column in this.columns)
            {
                var total = column.Visible ? column.TotalText : null;
                if (total != null)
                    gr.DrawString(total, this.settings.Font, text, new Rectangle(column.Rectangle.X, this.Rectangle.Y, column.Rectangle.Width, this.Rectangle.Height), column.TotalAlignment);
            }
        }
    }
}
