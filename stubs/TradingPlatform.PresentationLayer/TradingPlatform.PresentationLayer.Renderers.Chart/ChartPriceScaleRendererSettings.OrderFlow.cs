// Stand-in for the trading platform's API: the font of the chart's price scale.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartPriceScaleRendererSettings
    {
        public Font PriceScaleFont { get; set; } = Plugins.Resources.Fonts.RobotoRegular;
    }
}
