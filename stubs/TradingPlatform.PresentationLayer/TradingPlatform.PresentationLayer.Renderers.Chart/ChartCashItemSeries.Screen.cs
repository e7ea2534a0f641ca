// Stand-in for the trading platform's API: the bars of a chart's series that its main window shows, oldest first, each
// with the time boundary it opens (none when the series isn't the shown chart's).
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeries
    {
        public Chart Chart { get; set; }

        public ChartCashItemSeriesCacheScreenDataStorage ChartScreenData
        {
            get
            {
                var items = new ChartCashItemSeriesCacheScreenDataStorage();
                if (this.Chart == null || this.CashItem == null)
                    return items;
                var window = this.Chart.MainWindow;
                for (int index = System.Math.Max(0, window.FirstBarIndex); index <= (int)this.Chart.i1 && index < this.CashItem.Count; index++)
                    items.Add(new ChartCashItemSeriesCacheScreenData { BarIndex = index, HistoryItem = this.CashItem[this.CashItem.Count - 1 - index], Chart = this.Chart });
                items.FindDateSeparators(this.CashItem, this.CashItem.historicalData?.Aggregation?.GetPeriod ?? default);
                return items;
            }
        }
    }
}
