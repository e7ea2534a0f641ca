// Stand-in for the trading platform's API: what an order and a historical order have in common.
namespace TradingPlatform.BusinessLayer
{
    public partial interface IOrder
    {
        Account Account { get; }
    }
}
