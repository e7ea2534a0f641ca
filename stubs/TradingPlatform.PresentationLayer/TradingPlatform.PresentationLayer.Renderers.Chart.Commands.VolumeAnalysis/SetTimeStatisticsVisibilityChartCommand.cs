// Stand-in for the trading platform's API: the chart command that shows or hides the chart's time statistics (toggles them, or
// sets them as asked).

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetTimeStatisticsVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public SetTimeStatisticsVisibilityChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetTimeStatisticsVisibilityChartCommand);

        public bool IsActive => this.chart.VolumeAnalysisRenderersSet.AllowTimeStatistics;

        public void Execute()
        {
            this.chart.VolumeAnalysisRenderersSet.AllowTimeStatistics = this.show ?? !this.IsActive;
        }
    }
}
