// Stand-in for the trading platform's API: the position that an order placed to protect or close it belongs to.
namespace TradingPlatform.BusinessLayer
{
    public partial class PlaceOrderRequestParameters
    {
        public string PositionId { get; set; }
    }
}
