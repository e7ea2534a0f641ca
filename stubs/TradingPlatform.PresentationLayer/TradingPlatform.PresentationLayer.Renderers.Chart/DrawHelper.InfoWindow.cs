// Stand-in for the trading platform's API: a rounded rectangle whose rounded corners are chosen (the others square), with
// its text as the other form draws it. The point and the two numbers after the corners (the host's text offset and
// options) are not drawn by the stand-in.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class DrawHelper
    {
        public static void DrawRoundedRectangle(Graphics graphics, Rectangle rectangle, int radius, string text, Brush backBrush, Color fontColor,
            Pen borderPen, bool option1, StringFormat format, Font font, RectangleEdgeFilter roundedEdges, Point textOffset, int option2, int option3)
        {
            var diameter = System.Math.Max(1, System.Math.Min(2 * radius, System.Math.Min(rectangle.Width, rectangle.Height)));
            using var path = new GraphicsPath();
            AddCorner(path, roundedEdges.HasFlag(RectangleEdgeFilter.TopLeft), rectangle.X, rectangle.Y, diameter, 180);
            AddCorner(path, roundedEdges.HasFlag(RectangleEdgeFilter.TopRight), rectangle.Right - diameter, rectangle.Y, diameter, 270);
            AddCorner(path, roundedEdges.HasFlag(RectangleEdgeFilter.BottomRight), rectangle.Right - diameter, rectangle.Bottom - diameter, diameter, 0);
            AddCorner(path, roundedEdges.HasFlag(RectangleEdgeFilter.BottomLeft), rectangle.X, rectangle.Bottom - diameter, diameter, 90);
            path.CloseFigure();
            if (backBrush != null)
                graphics.FillPath(backBrush, path);
            if (borderPen != null)
                graphics.DrawPath(borderPen, path);
            if (string.IsNullOrEmpty(text))
                return;
            using var textBrush = new SolidBrush(fontColor);
            graphics.DrawString(text, font ?? Plugins.Resources.Fonts.UbuntuMedium10, textBrush, rectangle, format ?? new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
        }

        private static void AddCorner(GraphicsPath path, bool rounded, int x, int y, int diameter, float startAngle)
        {
            if (rounded)
            {
                path.AddArc(x, y, diameter, diameter, startAngle, 90);
                return;
            }
            // The square corner: the point of the corner's square that the arc would have gone round.
            var cornerX = startAngle == 180 || startAngle == 90 ? x : x + diameter;
            var cornerY = startAngle == 180 || startAngle == 270 ? y : y + diameter;
            path.AddLine(cornerX, cornerY, cornerX, cornerY);
        }
    }
}
