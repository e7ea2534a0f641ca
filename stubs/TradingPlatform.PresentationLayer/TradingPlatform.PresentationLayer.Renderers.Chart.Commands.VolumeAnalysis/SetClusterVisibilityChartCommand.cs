// Stand-in for the trading platform's API: the chart command that shows or hides the chart's clusters.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetClusterVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public SetClusterVisibilityChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetClusterVisibilityChartCommand);

        public bool IsActive => this.chart.VolumeAnalysisRenderersSet.AllowCluster;

        public void Execute()
        {
            this.chart.VolumeAnalysisRenderersSet.AllowCluster = this.show ?? !this.IsActive;
        }
    }
}
