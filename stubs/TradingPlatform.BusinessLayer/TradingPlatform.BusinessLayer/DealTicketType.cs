// Stand-in for the trading platform's API: the kind of a deal ticket.
namespace TradingPlatform.BusinessLayer
{
    public enum DealTicketType
    {
        Information,
        OrderOpened,
        OrderPartiallyFilled,
        OrderFilled,
        OrderCancelled,
        TradingOperationComplete,
        TradingOperationFailed = 7,
    }
}
