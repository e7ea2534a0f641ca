// Stand-in for the trading platform's API: a series of an x-y chart: its points (level 0 is x, level 1 is y), colour and
// title.
using System.Collections.Generic;
using System.Drawing;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class TerceraChartXYSeries : ChartBaseSeries
    {
        public List<TerceraXYSeriesData> data = new List<TerceraXYSeriesData>();

        public Color color;

        public string text;

        public override double GetValue(int index, int level) => level == 0 ? this.data[index].x : this.data[index].y;

        public override int Count => this.data.Count;

        public override int Length => this.data.Count;
    }
}
