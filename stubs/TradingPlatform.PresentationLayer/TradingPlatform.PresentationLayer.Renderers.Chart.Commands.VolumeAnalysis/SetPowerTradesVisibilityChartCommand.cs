// Stand-in for the trading platform's API: the chart command that shows or hides the chart's power trades (toggles them, or sets them as asked).

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.VolumeAnalysis
{
    public partial class SetPowerTradesVisibilityChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public SetPowerTradesVisibilityChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetPowerTradesVisibilityChartCommand);

        public bool IsActive => this.chart.VolumeAnalysisRenderersSet.AllowPowerTrades;

        public void Execute()
        {
            this.chart.VolumeAnalysisRenderersSet.AllowPowerTrades = this.show ?? !this.IsActive;
        }
    }
}
