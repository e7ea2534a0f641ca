// Stand-in for the trading platform's API: the series that a chart of formatted values draws: the first gives the x axis,
// each other one a curve.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartFormattedValuesSeries
    {
        public List<ChartDataSerie> Series { get; } = new List<ChartDataSerie>();
    }
}
