// Stand-in for the trading platform's API: the chart command that shows or hides the chart's left profile (toggles it,
// or sets it as asked).

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetLeftProfileVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public SetLeftProfileVisibilityChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetLeftProfileVisibilityChartCommand);

        public bool IsActive => this.chart.VolumeAnalysisRenderersSet.AllowLeftProfile;

        public void Execute()
        {
            this.chart.VolumeAnalysisRenderersSet.AllowLeftProfile = this.show ?? !this.IsActive;
        }
    }
}
