// Stand-in for the trading platform's API: the LimitIfTouched order type.
namespace TradingPlatform.BusinessLayer
{
    public partial class LimitIfTouchedOrderType : OrderType
    {
        public LimitIfTouchedOrderType(params TimeInForce[] allowedTimeInForce) : base(LimitIfTouched, OrderTypeBehavior.StopLimit, allowedTimeInForce) { }
    }
}
