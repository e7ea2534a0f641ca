// Stand-in for the trading platform's API: what a history store holds of a description: the intervals stored and the
// number of items.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.History.Storage
{
    public partial class HistoryStorageInfo
    {
        public IList<Interval<DateTime>> StoredIntervals { get; set; } = new List<Interval<DateTime>>();

        public int ItemsCount { get; set; }
    }
}
