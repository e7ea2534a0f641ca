// Stand-in for the trading platform's API: a request for the trades history.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class TradesHistoryRequestParameters : RequestParameters
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
