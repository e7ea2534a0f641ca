// Stand-in for the trading platform's API: the chart command that turns mouse trading on or off (toggles it unless a state is given).

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Trading
{
    public partial class MouseTradingChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;
        private readonly bool? enable;

        public MouseTradingChartCommand(Chart chart, bool? enable = null)
        {
            this.chart = chart;
            this.enable = enable;
        }

        public bool Visible => true;

        public bool Enabled => this.chart != null;

        public string VisualName => nameof(MouseTradingChartCommand);

        public bool IsActive => this.chart.MouseTradingEnabled;

        public void Execute()
        {
            this.chart.MouseTradingEnabled = this.enable ?? !this.chart.MouseTradingEnabled;
        }
    }
}
