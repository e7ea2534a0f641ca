// Stand-in for the trading platform's API: a user's time-in-trade alert: fires when a position in the symbol has been
// held (since the alert was activated) for the time given, with its P/L in the direction given.
using System;

namespace TradingPlatform.BusinessLayer.Utils
{
    public partial class TimeInTradeItem : ITriggerItem
    {
        public Symbol Symbol { get; set; }
        public bool IsChecked { get; set; }
        public DateTime ActivatedTime { get; set; }
        public int TimeInSeconds { get; set; }
        public TimeInTradePlDirection PLDirection { get; set; }
    }
}
