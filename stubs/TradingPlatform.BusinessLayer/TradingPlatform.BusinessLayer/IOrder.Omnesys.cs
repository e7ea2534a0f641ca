// Stand-in for the trading platform's API: an order's id.
namespace TradingPlatform.BusinessLayer
{
    public partial interface IOrder
    {
        string Id { get; }
    }
}
