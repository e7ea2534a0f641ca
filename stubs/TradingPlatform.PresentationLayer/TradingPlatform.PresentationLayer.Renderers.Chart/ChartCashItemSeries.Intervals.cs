// Stand-in for the trading platform's API: the index of the series' bar that holds a time (0 for the oldest bar, and for
// times before it; -1 when there are no bars), and the open time of the bar of an index.
namespace TradingPlatform.PresentationLayer.Renderers.Chart
{
    public partial class ChartCashItemSeries
    {
        public double FindIntervalExactly(long ticks, PointConverterSettings settings)
        {
            var index = this.Count == 0 ? -1 : 0;
            for (var i = 1; i < this.Count && this.CashItem[this.Count - 1 - i].TicksLeft <= ticks; i++)
                index = i;
            return index;
        }

        public long FindTimeExactly(int index) => this.CashItem[this.Count - 1 - index].TicksLeft;
    }
}
