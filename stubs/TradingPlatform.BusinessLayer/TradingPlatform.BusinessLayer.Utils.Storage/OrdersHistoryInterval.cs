// Stand-in for the trading platform's API: the order history entries of one time range.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.Utils.Storage
{
    public partial class OrdersHistoryInterval
    {
        public Interval<DateTime> Interval { get; set; }
        public IList<MessageOrderHistory> OrdersHistory { get; set; } = new List<MessageOrderHistory>();
    }
}
