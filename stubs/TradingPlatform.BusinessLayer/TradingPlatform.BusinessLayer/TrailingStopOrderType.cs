// Stand-in for the trading platform's API: the trailing stop order type.

namespace TradingPlatform.BusinessLayer
{
    public partial class TrailingStopOrderType : OrderType
    {
        public TrailingStopOrderType(params TimeInForce[] allowedTimeInForce) : base(TrailingStop, OrderTypeBehavior.TrailingStop, allowedTimeInForce) { }
    }
}
