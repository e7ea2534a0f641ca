// Stand-in for the trading platform's API: the price levels drawn across the chart.
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartPriceLevelsRenderer : ChartBaseRenderer
    {
        public List<double> Levels { get; } = new List<double>();

        public bool IsAnyPriceLevelActive() => this.Levels.Count > 0;
    }
}
