// Stand-in for the trading platform's API: the stop order type.

namespace TradingPlatform.BusinessLayer
{
    public partial class StopOrderType : OrderType
    {
        public StopOrderType(params TimeInForce[] allowedTimeInForce) : base(Stop, OrderTypeBehavior.Stop, allowedTimeInForce) { }
    }
}
