// Stand-in for the trading platform's API: the calculation that Core.VolumeAnalysis runs.
namespace TradingPlatform.BusinessLayer
{
    public partial class VolumeAnalysisCalculationTask : IVolumeAnalysisCalculationTask
    {
        public VolumeAnalysisData Result { get; } = new VolumeAnalysisData();

        public VolumeAnalysisCalculationProgress Progress { get; } = new VolumeAnalysisCalculationProgress();

        IVolumeAnalysisCalculationProgress IVolumeAnalysisCalculationTask.Progress => this.Progress;

        public void Dispose() => this.Progress.AbortLoading();
    }
}
