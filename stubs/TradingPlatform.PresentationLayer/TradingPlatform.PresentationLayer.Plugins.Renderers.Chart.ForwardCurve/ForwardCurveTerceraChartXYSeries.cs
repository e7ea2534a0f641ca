// Stand-in for the trading platform's API: a series of the forward-curve chart: its points over the curve's expiry dates
// (x is the index of a date), its title and what it stands for.
using System.Collections.Generic;
using TradingPlatform.PresentationLayer.Renderers.Chart;

namespace TradingPlatform.PresentationLayer.Plugins.Renderers.Chart.ForwardCurve
{
    public partial class ForwardCurveTerceraChartXYSeries
    {
        public ForwardCurveTerceraChartXYSeries(List<long> dates) => this.Dates = dates;

        /// <summary>The expiry dates (ticks) that the x values index.</summary>
        public List<long> Dates { get; }

        public List<TerceraXYSeriesData> data = new List<TerceraXYSeriesData>();

        public string text;

        public object Tag { get; set; }
    }
}
