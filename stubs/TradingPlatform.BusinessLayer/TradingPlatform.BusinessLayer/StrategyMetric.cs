// Stand-in for the trading platform's API: one value that a running strategy reports.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class StrategyMetric
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public string FormattedValue => this.Value?.ToString();
    }
}
