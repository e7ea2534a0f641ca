// Stand-in for the trading platform's API: a new order placed with another request's parameters.
namespace TradingPlatform.BusinessLayer
{
    public partial class PlaceOrderRequestParameters
    {
        public PlaceOrderRequestParameters()
        {
        }

        public PlaceOrderRequestParameters(OrderRequestParameters other) => this.UpdateFrom(other);
    }
}
