// Stand-in for the trading platform's API: cancelling many orders at once (all, or those of a side, a behaviour, a time
// in force, a symbol or an account), working and local ones, each through Core's own cancel.
using System;
using System.Collections.Generic;
using System.Linq;

namespace TradingPlatform.BusinessLayer
{
    public partial class AdvancedTradingOperations
    {
        public IList<TradingOperationResult> CancelOrders(string sendingSource = null) => CancelWhere(_ => true, sendingSource);

        public IList<TradingOperationResult> CancelOrders(Side side, string sendingSource = null) => CancelWhere(o => o.Side == side, sendingSource);

        public IList<TradingOperationResult> CancelOrders(OrderTypeBehavior behavior, string sendingSource = null) =>
            CancelWhere(o => o.OrderType?.Behavior == behavior, sendingSource);

        public IList<TradingOperationResult> CancelOrders(TimeInForce timeInForce, string sendingSource = null) =>
            CancelWhere(o => o.TimeInForce == timeInForce, sendingSource);

        public IList<TradingOperationResult> CancelOrders(Symbol symbol, string sendingSource = null) =>
            CancelWhere(o => symbol != null && symbol.IsSameAs(o.Symbol), sendingSource);

        public IList<TradingOperationResult> CancelOrders(Account account, string sendingSource = null) => CancelWhere(o => o.Account == account, sendingSource);

        private static IList<TradingOperationResult> CancelWhere(Func<IOrder, bool> predicate, string sendingSource) =>
            Core.Instance.GetOrdersAndLocalOrders().Where(predicate)
                .Select(o => Core.Instance.CancelOrder(new CancelOrderRequestParameters { Order = o, SendingSource = sendingSource }))
                .ToList();
    }
}
