// Stand-in for the trading platform's API: a request for the orders history.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class OrdersHistoryRequestParameters : RequestParameters
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
