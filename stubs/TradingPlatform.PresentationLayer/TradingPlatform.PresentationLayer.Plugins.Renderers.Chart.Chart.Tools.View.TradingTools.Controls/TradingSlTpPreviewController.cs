// Stand-in for the trading platform's API: the stop-loss or take-profit preview button of a trading object's plate on the
// chart: collapsed, a small button beside the plate; dragged out, a plate at the dragged price with its description,
// P/L and price, and that price's line across the window in the bracket's colour.
using System.Drawing;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.Chart.Tools.View.TradingTools.Controls
{
    public class TradingSlTpPreviewController
    {
        private const int Height = 18;
        private readonly TradingToolBaseStyle style;
        private readonly string label;
        private int expandedWidth;

        public TradingSlTpPreviewController(TradingToolBaseStyle style, string label)
        {
            this.style = style;
            this.label = label;
        }

        public bool IsCollapsed { get; set; } = true;

        public int CollpasedWidth => 24;

        public bool IsHovered { get; private set; }

        public string Description { get; set; }

        public string Pnl { get; set; }

        public string Price { get; set; }

        public Point Location { get; set; }

        public Rectangle Rectangle => new Rectangle(this.Location, new Size(this.IsCollapsed ? this.CollpasedWidth : this.expandedWidth, Height));

        /// <summary>Under the point (it keeps whether it is hovered).</summary>
        public bool CheckIsMouseIn(Point point) => this.IsHovered = this.Rectangle.Contains(point);

        public void Draw(Graphics gr, ChartWindow window)
        {
            string text = this.IsCollapsed ? this.label : string.Join(" ", new[] { this.Description, this.Pnl, this.Price }).Trim();
            var font = Resources.Fonts.UbuntuRegular11;
            if (!this.IsCollapsed)
            {
                this.expandedWidth = (int)gr.MeasureString(text, font).Width + 8;
                int y = this.Location.Y + Height / 2;
                gr.DrawLine(this.style.PriceLinePen, window.ClientRectangle.Left, y, window.ClientRectangle.Right, y);
            }
            var rect = this.Rectangle;
            gr.FillRectangle(this.IsHovered ? this.style.BuyPlateHoverStyle.Brush : this.style.BuyPlateStyle.Brush, rect);
            gr.DrawRectangle(this.style.PriceLinePen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            gr.DrawString(text, font, this.style.BuyPlateTextStyle.Brush, rect, TradingPlatform.PresentationLayer.Renderers.Chart.Utils.StringFormatCenterCenter);
        }
    }
}
