// Stand-in for the trading platform's API: the limit order type.

namespace TradingPlatform.BusinessLayer
{
    public partial class LimitOrderType : OrderType
    {
        public LimitOrderType(params TimeInForce[] allowedTimeInForce) : base(Limit, OrderTypeBehavior.Limit, allowedTimeInForce) { }
    }
}
