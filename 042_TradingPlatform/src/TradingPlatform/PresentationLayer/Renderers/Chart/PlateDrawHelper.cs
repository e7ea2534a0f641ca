using System.Drawing;
using TradingPlatform.PresentationLayer.Renderers;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    /// <summary>
    /// The chart's plate painter as the trading tools renderer calls it (written from its calls): both forms are the
    /// platform's rounded plate (DrawHelper.DrawRoundedRectangle, same parameters), the second with its rounded edges.
    /// </summary>
    internal static class PlateDrawHelper
    {
        internal static void DrawPlate(Graphics graphics, Rectangle rectangle, int radius, string text, Brush backBrush, Color fontColor,
            Pen borderPen, bool option1, StringFormat format, Font font, bool option2, bool option3, int option4) =>
            DrawHelper.DrawRoundedRectangle(graphics, rectangle, radius, text, backBrush, fontColor, borderPen, option1, format, font, option2, option3, option4);

        internal static void DrawPlate(Graphics graphics, Rectangle rectangle, int radius, string text, Brush backBrush, Color fontColor,
            Pen borderPen, bool option1, StringFormat format, Font font, RectangleEdgeFilter roundedEdges, Point textOffset, int option2, int option3) =>
            DrawHelper.DrawRoundedRectangle(graphics, rectangle, radius, text, backBrush, fontColor, borderPen, option1, format, font, roundedEdges, textOffset, option2, option3);
    }
}
