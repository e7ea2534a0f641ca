// Stand-in for the trading platform's API: which trading operations a symbol and account allow (a break-even stop needs
// a stop order type of their connection).
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class TradingOperationsProcessor
    {
        public static AllowedOperations GetAllowedOperationsFor(Symbol symbol, Account account) => new AllowedOperations
        {
            AllowBreakEven = symbol?.Connection != null && account?.ConnectionId == symbol.ConnectionId &&
                symbol.Connection.OrderTypes.Any(t => t.Behavior is OrderTypeBehavior.Stop or OrderTypeBehavior.TrailingStop),
        };
    }
}
