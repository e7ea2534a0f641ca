// Stand-in for the trading platform's API: where a request for the orders history reports its progress.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class OrdersHistoryRequestParameters
    {
        public IProgress<string> Progress { get; set; }
    }
}
