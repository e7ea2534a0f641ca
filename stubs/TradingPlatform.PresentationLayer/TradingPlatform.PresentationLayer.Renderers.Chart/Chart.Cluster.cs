// Stand-in for the trading platform's API: the chart's main series settings (those of its price renderer) and its font.
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class Chart
    {
        public ChartCashItemSeriesSettings cashItemSeriesSettings => this.mainPriceRenderer.cashSettings;

        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 12, GraphicsUnit.Pixel);
    }
}
