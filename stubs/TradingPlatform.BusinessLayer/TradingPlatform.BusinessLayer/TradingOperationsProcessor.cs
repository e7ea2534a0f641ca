// Stand-in for the trading platform's API: which trading operations a symbol and account allow (a break-even stop needs
// a stop order type of their connection; cancels and flatten need their working orders or positions).
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public static partial class TradingOperationsProcessor
    {
        public static AllowedOperations GetAllowedOperationsFor(Symbol symbol, Account account)
        {
            var orders = Core.Instance.Orders.Where(o => o.Symbol == symbol && o.Account == account).ToList();
            bool positions = Core.Instance.Positions.Any(p => p.Symbol == symbol && p.Account == account);
            bool traded = symbol?.Connection != null && account?.ConnectionId == symbol.ConnectionId;
            return new AllowedOperations
            {
                AllowBreakEven = traded && symbol.Connection.OrderTypes.Any(t => t.Behavior is OrderTypeBehavior.Stop or OrderTypeBehavior.TrailingStop),
                AllowReversePosition = traded,
                EnableBreakEven = positions,
                EnableCancelBuy = orders.Any(o => o.Side == Side.Buy),
                EnableCancelSell = orders.Any(o => o.Side == Side.Sell),
                EnableCancelLimits = orders.Any(o => o.OrderType?.Behavior == OrderTypeBehavior.Limit),
                EnableCancelStops = orders.Any(o => o.OrderType?.Behavior is OrderTypeBehavior.Stop or OrderTypeBehavior.StopLimit or OrderTypeBehavior.TrailingStop),
                EnableFlatten = positions || orders.Count > 0,
                HaveOpenOrders = orders.Count > 0,
                HaveOpenPositions = positions,
                IsTradingAllowed = traded && symbol.Connection.Connected,
            };
        }
    }
}
