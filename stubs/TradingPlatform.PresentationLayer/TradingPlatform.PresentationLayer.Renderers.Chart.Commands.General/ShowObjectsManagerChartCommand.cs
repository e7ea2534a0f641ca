// Stand-in for the trading platform's API: the chart command that asks its panel for the object manager.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General
{
    public partial class ShowObjectsManagerChartCommand : IChartCommand
    {
        private readonly Chart chart;

        public ShowObjectsManagerChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(ShowObjectsManagerChartCommand);

        public void Execute()
        {
            this.chart.CallObjectManagerRequested();
        }
    }
}
