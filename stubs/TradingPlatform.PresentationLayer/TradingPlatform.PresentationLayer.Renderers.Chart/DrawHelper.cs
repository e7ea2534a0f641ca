// Stand-in for the trading platform's API: draws a filled rounded rectangle (with its border when a pen is given) and a
// text in it, in the font (the chart's default when none) and colour given. The host's other drawing options (the flags
// and the number after the font) are not drawn by the stand-in.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class DrawHelper
    {
        public static void DrawRoundedRectangle(Graphics graphics, Rectangle rectangle, int radius, string text, Brush backBrush, Color fontColor,
            Pen borderPen = null, bool option1 = false, StringFormat format = null, Font font = null, bool option2 = false, bool option3 = false, int option4 = 0)
        {
            var diameter = System.Math.Max(1, System.Math.Min(2 * radius, System.Math.Min(rectangle.Width, rectangle.Height)));
            using var path = new GraphicsPath();
            path.AddArc(rectangle.X, rectangle.Y, diameter, diameter, 180, 90);
            path.AddArc(rectangle.Right - diameter, rectangle.Y, diameter, diameter, 270, 90);
            path.AddArc(rectangle.Right - diameter, rectangle.Bottom - diameter, diameter, diameter, 0, 90);
            path.AddArc(rectangle.X, rectangle.Bottom - diameter, diameter, diameter, 90, 90);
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
    }
}
