// Stand-in for the trading platform's API: a horizontal alert line as drawn: across the window at its price, with a
// plate giving the price at the right.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class AlertHorizontalLineToolView : ToolView
    {
        private static readonly Font font = new Font(FontFamily.GenericSansSerif, 8f);

        public AlertHorizontalLineToolView(AlertHorizontalLineDataCacheTool dataCacheTool)
            : base(dataCacheTool)
        {
        }

        public override void Draw(Graphics gr, ChartWindow window, ChartRendererDrawingAdvancedParams param)
        {
            var line = (AlertHorizontalLineDataCacheTool)this.dataCacheTool;
            var rect = window.ClientRectangle;
            int y = (int)window.PointsConverter.GetScreenY(line.Price);
            this.screenPoints[0][0] = rect.Left;
            this.screenPoints[0][1] = y;
            var color = line.Color.IsEmpty ? Color.Orange : line.Color;
            using var pen = new Pen(color) { DashStyle = line.Enabled ? System.Drawing.Drawing2D.DashStyle.Solid : System.Drawing.Drawing2D.DashStyle.Dash };
            gr.DrawLine(pen, rect.Left, y, rect.Right, y);
            string text = line.Symbol?.FormatPrice(line.Price) ?? line.Price.ToString(System.Globalization.CultureInfo.InvariantCulture);
            var size = gr.MeasureString(text, font);
            var plate = new RectangleF(rect.Right - size.Width - 6, y - size.Height / 2, size.Width + 6, size.Height);
            using var brush = new SolidBrush(color);
            gr.FillRectangle(brush, plate);
            gr.DrawString(text, font, Brushes.Black, plate.X + 3, plate.Y);
        }

        public override bool IsHit(Point point, ChartWindow window) =>
            window.ClientRectangle.Contains(point) && System.Math.Abs(point.Y - this.screenPoints[0][1]) <= 4;
    }
}
