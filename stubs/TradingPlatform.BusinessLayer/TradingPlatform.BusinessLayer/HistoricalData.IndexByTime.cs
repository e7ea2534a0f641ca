// Stand-in for the trading platform's API: the index of the item at a time (the last one that began at or before it),
// counted from the beginning or the end; -1 when no item began by then.
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoricalData
    {
        public double GetIndexByTime(long ticks, SeekOriginHistory origin)
        {
            lock (this.sync)
            {
                int index = this.FindLastIndex(item => item.TicksLeft <= ticks);
                return index < 0 || origin == SeekOriginHistory.Begin ? index : this.Count - 1 - index;
            }
        }
    }
}
