// Stand-in for the trading platform's API: the time until which an order asked with a good-till-date validity works.
using System;

namespace TradingPlatform.BusinessLayer
{
    public partial class PlaceOrderRequestParameters
    {
        public DateTime ExpirationTime { get; set; }
    }
}
