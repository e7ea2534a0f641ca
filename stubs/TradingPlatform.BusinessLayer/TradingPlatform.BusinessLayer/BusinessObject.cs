// Stand-in for the trading platform's API: the base of the objects that a connection loads (here: symbols).
namespace TradingPlatform.BusinessLayer
{
    public abstract partial class BusinessObject
    {
        public abstract string ConnectionId { get; }
    }
}
