// Stand-in for the trading platform's API: the base of the chart commands that show or hide one of the chart's price
// levels (a switch of its price levels renderer).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart.Commands.General.View
{
    public abstract partial class ShowPriceLevelChartCommand : IChartCommand, ICheckable
    {
        private readonly Chart chart;
        private readonly Func<ChartPriceLevelsRenderer, bool> isShown;
        private readonly Action<ChartPriceLevelsRenderer, bool> show;

        protected ShowPriceLevelChartCommand(Chart chart, Func<ChartPriceLevelsRenderer, bool> isShown, Action<ChartPriceLevelsRenderer, bool> show)
        {
            this.chart = chart;
            this.isShown = isShown;
            this.show = show;
        }

        public bool Visible => this.chart?.PriceLevelsRenderer != null;

        public bool Enabled => this.chart != null;

        public string VisualName => this.GetType().Name;

        public bool IsActive => this.isShown(this.chart.PriceLevelsRenderer);

        public void Execute()
        {
            this.show(this.chart.PriceLevelsRenderer, !this.IsActive);
            this.chart.RedrawBuffer();
        }
    }
}
