// Stand-in for the trading platform's API: a request to place an order.

namespace TradingPlatform.BusinessLayer
{
    public partial class PlaceOrderRequestParameters : OrderRequestParameters
    {
    }
}
