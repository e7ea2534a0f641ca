// Stand-in for the trading platform's API: the symbol's description written on the chart.
using System.Drawing;
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartSymbolDescriptionRenderer : ChartBaseRenderer
    {
        public Color FontColor { get; set; }
    }
}
