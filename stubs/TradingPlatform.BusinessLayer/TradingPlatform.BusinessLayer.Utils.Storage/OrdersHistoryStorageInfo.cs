// Stand-in for the trading platform's API: the time ranges that an order history storage holds.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.Utils.Storage
{
    public partial class OrdersHistoryStorageInfo
    {
        public List<Interval<DateTime>> StoredIntervals { get; set; } = new List<Interval<DateTime>>();
    }
}
