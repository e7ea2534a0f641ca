// Stand-in for the trading platform's API: draws a filled rounded rectangle (with its border when a pen is given) and a
// text in it, in the font (the chart's default when none) and colour given. The host's other drawing options (the flags
// and the number after the font) are not drawn by the stand-in. All four corners are rounded: the form that chooses its corners (DrawHelper.InfoWindow.cs) draws it.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class DrawHelper
    {
        public static void DrawRoundedRectangle(Graphics graphics, Rectangle rectangle, int radius, string text, Brush backBrush, Color fontColor,
            Pen borderPen = null, bool option1 = false, StringFormat format = null, Font font = null, bool option2 = false, bool option3 = false, int option4 = 0)
        {
            DrawRoundedRectangle(graphics, rectangle, radius, text, backBrush, fontColor, borderPen, option1, format, font, RectangleEdgeFilter.All, Point.Empty, 0, 0);
        }
    }
}
