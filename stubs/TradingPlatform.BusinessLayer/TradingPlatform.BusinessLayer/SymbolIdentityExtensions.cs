// Stand-in for the trading platform's API: whether two symbol objects are the same symbol (same id on the same
// connection); asked of a chart's or a line's symbol that may be none, which is the same as no symbol.
namespace TradingPlatform.BusinessLayer
{
    public static class SymbolIdentityExtensions
    {
        public static bool IsSameAs(this Symbol symbol, Symbol other) =>
            symbol != null && other != null && other.Id == symbol.Id && other.ConnectionId == symbol.ConnectionId;
    }
}
