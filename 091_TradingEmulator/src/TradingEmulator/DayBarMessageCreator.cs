/*
 * Keeps one running day bar per symbol id in a concurrent dictionary that both methods share.
 * UpdateByQuote folds each level-one quote into bid and ask, and each trade into open, high, low,
 * last, volume and tick count, under a lock on the bar. UpdateByHistory seeds the dictionary from
 * a loaded history, so later quotes of that bar's date extend it.
 */
using System.Collections.Concurrent;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace TradingEmulator
{
    /// <summary>
    /// Keeps the day bar of each emulated symbol: a new day starts a new bar, and each quote or
    /// trade of the day updates it.
    /// </summary>
    public sealed class DayBarMessageCreator : IDayBarUpdate
    {
        private readonly ConcurrentDictionary<string, DayBar> dayBars = new ConcurrentDictionary<string, DayBar>();

        public DayBar UpdateByQuote(MessageQuote quoteMsg)
        {
            // A quote whose date differs from the stored bar's date starts a fresh bar, and that
            // bar's PreviousClose is the old bar's Last.
            var dayBar = this.dayBars.AddOrUpdate(quoteMsg.SymbolId, id => new DayBar(id, quoteMsg.Time),
                (id, bar) => bar.Time.Date == quoteMsg.Time.Date ? bar : new DayBar(id, quoteMsg.Time) { PreviousClose = bar.Last });
            lock (dayBar)
            {
                switch (quoteMsg)
                {
                    case Quote quote:
                        dayBar.Bid = quote.Bid;
                        dayBar.BidSize = quote.BidSize;
                        dayBar.Ask = quote.Ask;
                        dayBar.AskSize = quote.AskSize;
                        break;
                    case Last last:
                        // NaN marks a value not yet set, so the first trade of the bar sets Open,
                        // High and Low.
                        if (double.IsNaN(dayBar.Open))
                            dayBar.Open = last.Price;
                        dayBar.High = double.IsNaN(dayBar.High) ? last.Price : System.Math.Max(dayBar.High, last.Price);
                        dayBar.Low = double.IsNaN(dayBar.Low) ? last.Price : System.Math.Min(dayBar.Low, last.Price);
                        dayBar.Last = last.Price;
                        dayBar.LastSize = last.Size;
                        // NaN counts as zero here: a NaN volume plus a trade of size 5 gives 5.
                        dayBar.Volume = (double.IsNaN(dayBar.Volume) ? 0 : dayBar.Volume) + last.Size;
                        dayBar.Ticks = (double.IsNaN(dayBar.Ticks) ? 0 : dayBar.Ticks) + 1;
                        break;
                    default:
                        // Other quote kinds return null and leave the bar's Time unchanged.
                        return null;
                }
                dayBar.Time = quoteMsg.Time;
                return dayBar;
            }
        }

        /// <summary>
        /// The day bar of the last day bar in the history, the day before giving its previous close;
        /// null when the history holds no bar.
        /// </summary>
        public DayBar UpdateByHistory(HistoryHolder holder)
        {
            // Sorting by TicksLeft puts the latest bar last, whatever order the history holds.
            var bars = holder?.History?.OfType<HistoryItemBar>().OrderBy(b => b.TicksLeft).ToList();
            if (bars == null || bars.Count == 0)
                return null;
            var last = bars[^1];
            // With a single bar there is no day before, so PreviousClose is NaN.
            var dayBar = new DayBar(holder.RequestParameters.SymbolId, last.TimeLeft)
            {
                Open = last.Open,
                High = last.High,
                Low = last.Low,
                Last = last.Close,
                Volume = last.Volume,
                Ticks = last.Ticks,
                PreviousClose = bars.Count > 1 ? bars[^2].Close : double.NaN,
            };
            // Replaces any bar already built from quotes for this symbol.
            this.dayBars[dayBar.SymbolId] = dayBar;
            return dayBar;
        }
    }
}
