// Stand-in for the trading platform's API: the chart command that locks the chart's drawings (or unlocks them).

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Drawings
{
    public partial class SetLockDrawingsChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public SetLockDrawingsChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetLockDrawingsChartCommand);

        public bool IsActive => this.chart.Drawings.Locked;

        public void Execute()
        {
            this.chart.Drawings.Locked = !this.chart.Drawings.Locked;
        }
    }
}
