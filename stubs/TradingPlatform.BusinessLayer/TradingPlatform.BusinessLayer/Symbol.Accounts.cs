// Stand-in for the trading platform's API: whether two symbol objects are the same symbol.
namespace TradingPlatform.BusinessLayer
{
    public partial class Symbol
    {
        public bool IsSameAs(Symbol other) => other != null && other.Id == this.Id && other.ConnectionId == this.ConnectionId;
    }
}
