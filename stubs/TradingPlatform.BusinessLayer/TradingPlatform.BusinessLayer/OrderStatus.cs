// Stand-in for the trading platform's API: the status of an order.

namespace TradingPlatform.BusinessLayer
{
    public enum OrderStatus
    {
        Unspecified,
        Opened,
        PartiallyFilled,
        Filled,
        Cancelled,
        Refused,
        Rejected,
        Inactive,
        Modified,
        Unknown,
        PendingFill,
    }
}
