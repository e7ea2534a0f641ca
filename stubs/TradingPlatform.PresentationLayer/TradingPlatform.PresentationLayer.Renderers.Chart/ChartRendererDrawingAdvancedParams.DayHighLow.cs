// Stand-in for the trading platform's API: the font that the chart hands its renderers for their texts (the chart's
// default font unless the drawing gives another).
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartRendererDrawingAdvancedParams
    {
        public Font Font { get; set; } = Control.DefaultFont;
    }
}
