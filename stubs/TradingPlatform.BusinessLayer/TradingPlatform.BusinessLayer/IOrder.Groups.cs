// Stand-in for the trading platform's API: the group (an OCO link) an order belongs to.
namespace TradingPlatform.BusinessLayer
{
    public partial interface IOrder
    {
        string GroupId { get; }
    }
}
