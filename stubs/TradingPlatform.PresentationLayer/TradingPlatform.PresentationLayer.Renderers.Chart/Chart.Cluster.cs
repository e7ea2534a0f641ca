// Stand-in for the trading platform's API: the chart's font.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 12, GraphicsUnit.Pixel);
    }
}
