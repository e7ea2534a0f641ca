// Stand-in for the trading platform's API: whether the user has seen a deal ticket.
namespace TradingPlatform.BusinessLayer
{
    public enum DealTicketState
    {
        New,
        Unread,
        Read,
    }
}
