// Stand-in for the trading platform's API: a label plate drawn on a chart's graphics, the rounded rectangle with its text
// whose corners are chosen (DrawHelper.InfoWindow.cs) under the name that the chart's price lines call it by.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public static partial class DrawHelper
    {
        public static void DrawLabel(this Graphics graphics, Rectangle rectangle, int radius, string text, Brush backBrush, Color fontColor,
            Pen borderPen, bool option1, StringFormat format, Font font, RectangleEdgeFilter roundedEdges, Point textOffset, int option2, int option3) =>
            DrawRoundedRectangle(graphics, rectangle, radius, text, backBrush, fontColor, borderPen, option1, format, font, roundedEdges, textOffset, option2, option3);
    }
}
