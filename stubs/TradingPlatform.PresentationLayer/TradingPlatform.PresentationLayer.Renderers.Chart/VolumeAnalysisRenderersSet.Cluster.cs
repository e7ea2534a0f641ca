// Stand-in for the trading platform's API: the chart's clusters are 042's cluster renderer; shown, it is bound to the
// chart's symbol and history, and each bar's volume analysis (with its price levels) is calculated.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VolumeAnalysisRenderersSet
    {
        private void ShowCluster(bool visible)
        {
            this.ClusterChartRenderer.Visible = visible;
            if (!visible || this.chart.MainCashItemSeries == null)
                return;
            this.ClusterChartRenderer.CurrentSymbol = this.chart.Model.Symbol;
            this.ClusterChartRenderer.RefreshHistoricalData();
            this.ClusterIsLoading = true;
            using (var progress = this.chart.MainCashItemSeries.CashItem.historicalData.CalculateVolumeProfile(new BusinessLayer.VolumeAnalysisCalculationParameters
            {
                CalculatePriceLevels = true,
                FilteredVolume = this.GeneralSettings.FilteredValue,
                CustomStep = this.GeneralSettings.CustomStep,
                DeltaCalculationType = BusinessLayer.VolumeAnalysisUtils.ConvertToDeltaCalculationType(this.GeneralSettings.DeltaCalculationType, this.chart.Model.Symbol),
                ForceUsingTickData = this.GeneralSettings.ForceUsingTicksData,
            }))
                progress.Wait(System.Threading.CancellationToken.None);
            this.ClusterIsLoading = false;
            this.ClusterChartRenderer.RendererOnHistoryPreloadingCompleted();
        }
    }
}
