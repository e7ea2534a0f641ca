// Stand-in for the trading platform's API: the chart's windows (panes); laying them out fits the main window to the
// chart's control and its price scale to the highs and lows of the bars it shows.
using System;
using TradingPlatform.BusinessLayer;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartWindowsContainer : ChartWindowsContainerBase
    {
        private readonly Chart chart;

        public ChartWindowsContainer(Chart chart) => this.chart = chart;

        public virtual void LayoutWindows()
        {
            var window = this.chart.MainWindow;
            if (!this.Rectangle.IsEmpty)
                window.Width = this.Rectangle.Width;
            if (this.chart.Control != null)
                window.Height = this.chart.Control.Size.Height;
            this.LayoutTimeScale(window);
            this.chart.CheckAndSeti1(this.chart.i1);
            var cashItem = this.chart.MainCashItemSeries?.CashItem;
            if (cashItem == null || cashItem.Count == 0)
                return;
            double max = double.MinValue, min = double.MaxValue;
            for (var i = (int)this.chart.i1; i >= 0 && i > this.chart.i1 - window.im; i--)
            {
                var fromEnd = cashItem.Count - 1 - i;
                max = Math.Max(max, cashItem[fromEnd, PriceType.High]);
                min = Math.Min(min, cashItem[fromEnd, PriceType.Low]);
            }
            window.MaxPrice = max;
            window.MinPrice = min;
        }
    }
}
