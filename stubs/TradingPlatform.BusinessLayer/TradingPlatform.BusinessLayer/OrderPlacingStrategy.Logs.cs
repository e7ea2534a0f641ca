// Stand-in for the trading platform's API: a strategy's log entries of a time span.
using System;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderPlacingStrategy
    {
        public StrategyLog[] GetLogs(DateTime from, DateTime to) => this.GetLogs().Where(l => l.Time >= from && l.Time <= to).ToArray();
    }
}
