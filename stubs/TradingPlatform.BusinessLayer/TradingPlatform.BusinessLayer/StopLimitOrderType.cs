// Stand-in for the trading platform's API: the StopLimit order type.
namespace TradingPlatform.BusinessLayer
{
    public partial class StopLimitOrderType : OrderType
    {
        public StopLimitOrderType(params TimeInForce[] allowedTimeInForce) : base(StopLimit, OrderTypeBehavior.StopLimit, allowedTimeInForce) { }
    }
}
