// Stand-in for the trading platform's API: a chart series whose values come with their texts (the x axis' labels).
using System.Collections.Generic;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class TerceraChartFormattedValuesSeriesItem : ChartDataSerie
    {
        public List<string> StrData { get; } = new List<string>();

        public override void UpdateDataFromSerie(ChartDataSerie serie)
        {
            base.UpdateDataFromSerie(serie);
            if (serie is TerceraChartFormattedValuesSeriesItem formatted)
                this.StrData.AddRange(formatted.StrData.GetRange(this.StrData.Count, formatted.StrData.Count - this.StrData.Count));
        }
    }
}
