// Stand-in for the trading platform's API: the time ranges that a trades storage holds.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.Utils.UserTradesLocalStorage
{
    public partial class UsersTradesStorageInfo
    {
        public List<Interval<DateTime>> StoredIntervals { get; set; } = new List<Interval<DateTime>>();
    }
}
