/*
 * Extension methods on platform orders for display text, bracket detection, finding the position
 * an order protects, classifying it as take-profit or stop-loss, and snapshotting its fields.
 */
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace LocalCopyTradingPanel.Misc.Extensions
{
    public static class OrderExtensions
    {
        public static string Format(this IOrder order)
        {
            var customAccountIdentifier = Core.Instance.CustomAccountPropertiesProvider
                                            .GetProperty(order.Account, CustomAccountProperties
                                            .CustomAccountIdentifier) as string;

            bool greenAccount = string.IsNullOrEmpty(customAccountIdentifier);
            // When a custom identifier is set, it is appended in parentheses after the account
            // name.
            string accountToDisplay = greenAccount ? order.Account.Name : $"{order.Account.Name}({customAccountIdentifier})";

            return  $"{order.Side} {order.Symbol.FormatQuantity(order.TotalQuantity)} {order.Symbol.Name}" +
                    $"  \r\n{accountToDisplay}";
        }

        public static bool IsBracket(this IOrder order)
        {
            // An order counts as a bracket only if it has a group id and TryGetRelatedPosition can
            // find its position.
            return !string.IsNullOrEmpty(order.GroupId) && order.TryGetRelatedPosition(out _);
        }

        public static bool TryGetRelatedPosition(this IOrder order, out Position position)
        {
            position = null;

            // A direct position id is used first; the group search below runs only when that id is
            // empty.
            if (!string.IsNullOrEmpty(order.PositionId))
            {
                position = Core.Instance.GetPositionById(order.PositionId, order.ConnectionId);
                return position != null;
            }

            if (string.IsNullOrEmpty(order.GroupId))
            {
                return false;
            }

            var connection = Core.Instance.Connections[order.ConnectionId];
            if (connection == null)
            {
                return false;
            }

            var originalOrder = connection.BusinessObjects?.Orders?
                                    .FirstOrDefault(e => e.GroupId == order.GroupId && e.Id != order.Id);

            if (originalOrder == null) return false;

            // The position must have an open price within the interval formed by the execution
            // prices of this order and its group partner. It must also have the same symbol and
            // account and the opposite side.
            Interval<double> riskLimit = new Interval<double>(order.GetExecutionPrice(), originalOrder.GetExecutionPrice());
            position = connection.BusinessObjects?.Positions?
                .FirstOrDefault(e => e.Symbol.Equals(order.Symbol) && e.Account.Equals(order.Account) && e.Side != order.Side && !double.IsNaN(e.OpenPrice) && riskLimit.Contains(e.OpenPrice));

            return position != null;
        }

        public static CloseOrderType? GetCloseOrderType(this IOrder order, Position position)
        {
            // Equal prices count as stop loss. Example: a buy position opened at 100 gives
            // TakeProfit for an order at 105 and StopLoss for one at 95; for a sell position the
            // results swap.
            double executionPrice = order.GetExecutionPrice();

            if (double.IsNaN(executionPrice))
            {
                return null;
            }

            if (position.Side == Side.Buy)
            {
                return executionPrice > position.OpenPrice ? CloseOrderType.TakeProfit : CloseOrderType.StopLoss;

            }
            return executionPrice < position.OpenPrice ? CloseOrderType.TakeProfit : CloseOrderType.StopLoss;
        }

        internal static OrderSnapshot ToOrderSnapshot(this IOrder order, string symbolId = null)
        {
            // A non-empty symbolId overrides the order's own symbol id.
            return new OrderSnapshot(string.IsNullOrEmpty(symbolId) ? order.Symbol?.Id : symbolId, order.Side, order.OrderTypeId, order.Price, order.TriggerPrice, order.TrailOffset);
        }
    }
}
