// Stand-in for the trading platform's API: the chart command that asks its panel for the symbol lookup.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General
{
    public partial class OpenSymbolLookupChartCommand : IChartCommand
    {
        private readonly Chart chart;

        public OpenSymbolLookupChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(OpenSymbolLookupChartCommand);

        public void Execute()
        {
            this.chart.CallSymbolChangingRequested();
        }
    }
}
