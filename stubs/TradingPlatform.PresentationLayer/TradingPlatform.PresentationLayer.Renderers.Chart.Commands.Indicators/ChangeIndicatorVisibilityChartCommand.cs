// Stand-in for the trading platform's API: the chart command that shows or hides one of the chart's indicators.
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.Indicators
{
    public partial class ChangeIndicatorVisibilityChartCommand : IChartCommand, ICheckable, IDisposable
    {
        private readonly ChartIndicatorRenderer indicator;

        public ChangeIndicatorVisibilityChartCommand(ChartIndicatorRenderer indicator)
        {
            this.indicator = indicator;
        }

        public bool Visible => true;

        public bool Enabled => true;

        public string VisualName => nameof(ChangeIndicatorVisibilityChartCommand);

        public bool IsActive => this.indicator.Visible;

        public void Execute()
        {
            this.indicator.Visible = !this.indicator.Visible;
        }

        public void Dispose()
        {
        }
    }
}
