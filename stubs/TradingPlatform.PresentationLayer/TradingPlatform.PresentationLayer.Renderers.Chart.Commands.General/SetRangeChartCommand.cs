// Stand-in for the trading platform's API: the chart command that sets the range of history the chart loads.
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General
{
    public partial class SetRangeChartCommand : IChartCommand
    {
        private readonly Chart chart;
        private readonly DateTimeRange value;

        public SetRangeChartCommand(Chart chart, DateTimeRange value)
        {
            this.chart = chart;
            this.value = value;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(SetRangeChartCommand);

        public void Execute()
        {
            this.chart.Model.SetRange(this.value);
            this.chart.RefreshChart();
        }
    }
}
