// Stand-in for the trading platform's API: a shown bar's volume analysis as the chart's cluster renderer reads it (by its
// two data sources), none while the bar's volume analysis isn't calculated.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeriesCacheScreenData
    {
        public Chart Chart { get; init; }

        public IVolumeAnalysisResult SumDictVolumeAnalysisKeys
        {
            get
            {
                var data = this.HistoryItem.VolumeAnalysisData;
                if (data == null || this.Chart == null)
                    return null;
                var clusters = this.Chart.VolumeAnalysisRenderersSet.ClusterChartRenderer;
                return new VolumeAnalysisResult(data, this.Chart.Model.Symbol, this.Time, clusters.DataSource1, clusters.DataSource2);
            }
        }
    }
}
