// Stand-in for the trading platform's API: a text label of a toolbar renderer.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererLabelItem : ToolBarRendererBaseItem
    {
        public Color ForeColor { get; set; }

        internal override void Draw(Graphics graphics, Rectangle bounds, Font font, Color textColor) =>
            base.Draw(graphics, bounds, font, this.ForeColor.IsEmpty ? textColor : this.ForeColor);
    }
}
