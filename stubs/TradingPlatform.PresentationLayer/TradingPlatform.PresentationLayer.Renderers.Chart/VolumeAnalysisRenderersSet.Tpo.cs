// Stand-in for the trading platform's API: whether any of the chart's volume analysis renderers still loads its data
// (the TPO panel's volume analysis button blinks meanwhile).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class VolumeAnalysisRenderersSet
    {
        public bool ExternalVolumeAnalysisIsLoading =>
            this.ClusterIsLoading || this.StepProfileIsLoading || this.LeftProfileIsLoading || this.RightProfileIsLoading ||
            this.TimeStatisticsIsLoading || this.TimeHistogramIsLoading || this.VwapIsLoading;
    }
}
