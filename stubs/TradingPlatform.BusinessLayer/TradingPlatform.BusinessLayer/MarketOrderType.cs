// Stand-in for the trading platform's API: the market order type.

namespace TradingPlatform.BusinessLayer
{
    public partial class MarketOrderType : OrderType
    {
        public MarketOrderType(params TimeInForce[] allowedTimeInForce) : base(Market, OrderTypeBehavior.Market, allowedTimeInForce) { }
    }
}
