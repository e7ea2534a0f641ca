// Stand-in for the trading platform's API: the history items of one description over a time interval.
using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace TradingPlatform.BusinessLayer.History.Storage
{
    public partial class HistoryInterval
    {
        public HistoryDescription Description { get; set; }

        public IList<IHistoryItem> History { get; set; } = new List<IHistoryItem>();

        public Interval<DateTime> Interval { get; set; }
    }
}
