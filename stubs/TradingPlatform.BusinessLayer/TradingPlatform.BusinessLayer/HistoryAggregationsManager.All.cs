// Stand-in for the trading platform's API: the aggregations that the platform offers for a history request: its own
// time and tick aggregations and the default aggregation of each history processor registered (its GetInfo()), found
// by name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace TradingPlatform.BusinessLayer
{
    public sealed partial class HistoryAggregationsManager
    {
        public IEnumerable<HistoryAggregation> All
        {
            get
            {
                List<Type> processorTypes;
                lock (this.processors)
                    processorTypes = this.processors.Values.Distinct().ToList();
                var registered = processorTypes
                    .Select(t => t.GetMethod("GetInfo", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes)?.Invoke(null, null))
                    .OfType<HistoryAggregation>();
                return new HistoryAggregation[] { new HistoryAggregationTime(Period.MIN1), new HistoryAggregationTick(HistoryType.Last) }
                    .Concat(registered).GroupBy(a => a.Name).Select(g => g.First()).ToList();
            }
        }

        public HistoryAggregation this[string name] => this.All.FirstOrDefault(a => a.Name == name);
    }
}
