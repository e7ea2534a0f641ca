// Stand-in for the trading platform's API: a trading object of an account (an order, a position, an order's history
// entry, a trade), on its connection, under its id.
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class TradingObject
    {
        public abstract Account Account { get; }

        public abstract string ConnectionId { get; }

        public abstract string Id { get; }
    }
}
