// Stand-in for the trading platform's API: adding a named value to a strategy's metrics.
using System;
using System.Collections.Generic;

namespace TradingPlatform.BusinessLayer
{
    public static partial class StrategyMetricExtensions
    {
        public static void Add(this List<StrategyMetric> metrics, string name, object value) => metrics.Add(new StrategyMetric { Name = name, Value = value });
    }
}
