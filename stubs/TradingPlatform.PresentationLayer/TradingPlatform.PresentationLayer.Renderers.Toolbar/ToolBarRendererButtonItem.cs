// Stand-in for the trading platform's API: a button of a toolbar renderer.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererButtonItem : ToolBarRendererBaseItem
    {
        public ToolBarRendererButtonItemContentType ContentType { get; set; }

        public Brush FontBrush { get; set; }

        internal override void Draw(Graphics graphics, Rectangle bounds, Font font, Color textColor)
        {
            using var pen = new Pen(textColor);
            graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
            base.Draw(graphics, bounds, font, (this.FontBrush as SolidBrush)?.Color ?? textColor);
        }
    }
}
