// Stand-in for the trading platform's API: the chart command that scrolls the chart one bar on.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General
{
    public partial class MoveToNextBarChartCommand : IChartCommand
    {
        private readonly Chart chart;

        public MoveToNextBarChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(MoveToNextBarChartCommand);

        public void Execute()
        {
            this.chart.CheckAndSeti1(this.chart.i1 + 1);
        }
    }
}
