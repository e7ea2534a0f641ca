// Stand-in for the trading platform's API: an order that the platform holds itself (not yet sent to the connection).
namespace TradingPlatform.BusinessLayer.LocalOrders
{
    public partial class LocalOrder
    {
        public LocalOrder(string connectionId)
        {
            this.ConnectionId = connectionId;
        }

        public string ConnectionId { get; }
    }
}
