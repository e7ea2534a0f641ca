// Stand-in for the trading platform's API: the chart command that shows or hides the chart's right profile (toggles it,
// or sets it as asked).

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetRightProfileVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public SetRightProfileVisibilityChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetRightProfileVisibilityChartCommand);

        public bool IsActive => this.chart.VolumeAnalysisRenderersSet.AllowRightProfile;

        public void Execute()
        {
            this.chart.VolumeAnalysisRenderersSet.AllowRightProfile = this.show ?? !this.IsActive;
        }
    }
}
