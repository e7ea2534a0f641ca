/*
 * Pairs a piece of text with the brush used to draw it.
 */
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    class StatisticTextItem
    {
        public string Text;
        public System.Drawing.Brush Brush;
    }
}
