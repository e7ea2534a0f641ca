// Stand-in for the trading platform's API: a separator between a toolbar's items (a vertical line).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Toolbar
{
    public partial class ToolBarRendererSeparatorItem : ToolBarRendererBaseItem
    {
        public ToolBarRendererSeparatorItem() => this.Width = 1;

        /// <summary>The line's length and where it starts below the item's top.</summary>
        public int Size { get; set; }
        public int StartCoord { get; set; }

        internal override void Draw(Graphics graphics, Rectangle bounds, Font font, Color textColor)
        {
            using var pen = new Pen(textColor);
            int top = bounds.Y + this.StartCoord;
            graphics.DrawLine(pen, bounds.X, top, bounds.X, this.Size > 0 ? top + this.Size : bounds.Bottom);
        }
    }
}
