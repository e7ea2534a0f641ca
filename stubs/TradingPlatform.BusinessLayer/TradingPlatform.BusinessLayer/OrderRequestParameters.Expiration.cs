// Stand-in for the trading platform's API: when an order request's GTD order expires.
using System;

namespace TradingPlatform.BusinessLayer
{
    public abstract partial class OrderRequestParameters
    {
        public DateTime ExpirationTime { get; set; }
    }
}
