// Stand-in for the trading platform's API: the trades of one time range.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.Utils.UserTradesLocalStorage
{
    public partial class UserTradesInterval
    {
        public Interval<DateTime> Interval { get; set; }
        public IList<MessageTrade> Trades { get; set; } = new List<MessageTrade>();
    }
}
