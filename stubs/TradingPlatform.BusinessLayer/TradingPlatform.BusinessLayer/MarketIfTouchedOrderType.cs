// Stand-in for the trading platform's API: the MarketIfTouched order type.
namespace TradingPlatform.BusinessLayer
{
    public partial class MarketIfTouchedOrderType : OrderType
    {
        public MarketIfTouchedOrderType(params TimeInForce[] allowedTimeInForce) : base(MarketIfTouched, OrderTypeBehavior.Stop, allowedTimeInForce) { }
    }
}
