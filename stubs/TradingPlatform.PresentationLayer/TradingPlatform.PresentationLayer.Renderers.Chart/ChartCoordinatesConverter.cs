// Stand-in for the trading platform's API: turns a time into the index of the chart's bar that holds it (0 for the
// oldest bar; -1 when the chart has no bars).
using System;

namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCoordinatesConverter
    {
        private readonly Chart chart;

        public ChartCoordinatesConverter(Chart chart) => this.chart = chart;

        public int GetBarIndex(DateTime time)
        {
            var cashItem = this.chart.MainCashItemSeries?.CashItem;
            if (cashItem == null || cashItem.Count == 0)
                return -1;
            var index = 0;
            for (var fromEnd = cashItem.Count - 1; fromEnd >= 0; fromEnd--)
            {
                if (cashItem[fromEnd].TimeLeft > time)
                    break;
                index = cashItem.Count - 1 - fromEnd;
            }
            return index;
        }
    }
}
