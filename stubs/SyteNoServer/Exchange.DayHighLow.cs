// Stand-in for the 103 connection's server: the day's open, high and low that its quotes carry.
namespace SyteNoServer
{
    public partial class Exchange
    {
        private readonly Dictionary<string, (double? Open, double? High, double? Low)> days = new();

        /// <summary>
        /// The contract's day so far: its bars of the last bar's day (UTC), then each trade print played, which raises the
        /// high or lowers the low that it passes. None while the contract has neither bars nor prints.
        /// </summary>
        private (double? Open, double? High, double? Low) Day(string contractId, QuoteData quote)
        {
            lock (this.sync)
            {
                if (!this.days.TryGetValue(contractId, out var day))
                {
                    var bars = this.Contract(contractId)?.Bars ?? new List<BarData>();
                    var session = bars.Where(b => b.T.Date == bars[^1].T.Date).ToList();
                    if (session.Count > 0)
                        day = (session[0].O, session.Max(b => b.H), session.Min(b => b.L));
                }
                if (quote.Last is double last)
                    day = (day.Open ?? last, Math.Max(day.High ?? last, last), Math.Min(day.Low ?? last, last));
                return this.days[contractId] = day;
            }
        }
    }
}
