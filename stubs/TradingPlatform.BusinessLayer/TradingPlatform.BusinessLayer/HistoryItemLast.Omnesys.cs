// Stand-in for the trading platform's API: a tick history item made from a trade.
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemLast
    {
        public HistoryItemLast()
        {
        }

        public HistoryItemLast(Last last)
        {
            this.TicksLeft = last.Time.Ticks;
            this.Price = last.Price;
            this.Volume = last.Size;
            this.AggressorFlag = last.AggressorFlag;
        }
    }
}
