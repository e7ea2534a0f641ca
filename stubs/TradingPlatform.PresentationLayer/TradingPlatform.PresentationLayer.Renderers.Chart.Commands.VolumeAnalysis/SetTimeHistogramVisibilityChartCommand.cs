// Stand-in for the trading platform's API: the chart command that shows or hides the chart's time histogram.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetTimeHistogramVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public SetTimeHistogramVisibilityChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetTimeHistogramVisibilityChartCommand);

        public bool IsActive => this.chart.VolumeAnalysisRenderersSet.AllowTimeHistogram;

        public void Execute()
        {
            this.chart.VolumeAnalysisRenderersSet.AllowTimeHistogram = this.show ?? !this.IsActive;
        }
    }
}
