// Stand-in for the trading platform's API: the order entry's quick buttons' operations on one symbol and account: cancel
// their orders of a side or a type, close their positions, move a position's stop to break-even, and merge its stop-loss
// and take-profit orders each into one order for its whole quantity.
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace TradingPlatform.BusinessLayer
{
    public partial class AdvancedTradingOperations
    {
        public IList<TradingOperationResult> CancelOrders(Symbol symbol, Account account, Side side, string sendingSource = null) =>
            CancelWhere(o => symbol != null && symbol.IsSameAs(o.Symbol) && o.Account == account && o.Side == side, sendingSource);

        public IList<TradingOperationResult> CancelOrders(Symbol symbol, Account account, OrderTypeBehavior behavior, string sendingSource = null) =>
            CancelWhere(o => symbol != null && symbol.IsSameAs(o.Symbol) && o.Account == account && o.OrderType?.Behavior == behavior, sendingSource);

        public AdvancedTradingOperationResult ClosePositions(Symbol symbol, Account account, string sendingSource = null) =>
            CloseWhere(p => symbol != null && symbol.IsSameAs(p.Symbol) && p.Account == account, sendingSource);

        public AdvancedTradingOperationResult BreakEven(Position position, string sendingSource) => this.BreakEven(position, 0, sendingSource);

        public void AdjustSlTp(Position position, CancellationToken token, string sendingSource)
        {
            // The position's closing orders, found as the position finds its stop loss and take profit.
            var orders = Core.Instance.Orders.Where(o => o.Connection == position.Connection && o.Account == position.Account &&
                o.Symbol == position.Symbol && o.Side != position.Side && o.OrderType != null).ToList();
            var stopLosses = orders.Where(o => o.OrderType?.Behavior is OrderTypeBehavior.Stop or OrderTypeBehavior.StopLimit or OrderTypeBehavior.TrailingStop).ToList();
            var takeProfits = orders.Where(o => o.OrderType?.Behavior is OrderTypeBehavior.Limit).ToList();
            if (stopLosses.Count > 0)
                this.AdjustStopLoss(position, stopLosses, null, token, sendingSource);
            if (takeProfits.Count > 0)
                this.AdjustTakeProfit(position, takeProfits, null, token, sendingSource);
        }
    }
}
