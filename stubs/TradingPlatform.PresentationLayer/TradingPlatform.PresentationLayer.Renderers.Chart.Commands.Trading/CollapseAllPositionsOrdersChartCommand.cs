// Stand-in for the trading platform's API: the chart command that collapses (or expands again) the orders and positions drawn on the chart.

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class CollapseAllPositionsOrdersChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;

        public CollapseAllPositionsOrdersChartCommand(Chart chart)
        {
            this.chart = chart;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(CollapseAllPositionsOrdersChartCommand);

        private System.Collections.Generic.IEnumerable<TradingToolViewBase> Tools => System.Linq.Enumerable.OfType<TradingToolViewBase>(this.chart.TerceraChartTradingToolsRenderer.Tools);

        public bool IsActive => System.Linq.Enumerable.Any(this.Tools) && System.Linq.Enumerable.All(this.Tools, t => t.Collapsed);

        public void Execute()
        {
            bool collapse = !this.IsActive;
            foreach (var tool in this.Tools)
                tool.Collapsed = collapse;
        }
    }
}
