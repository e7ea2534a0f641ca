// The positions context menu's actions that the folder's PositionActions lacked, and its own names for the stop loss
// and take profit actions that PositionActions holds as Set/Cancel.
using System.Collections.Generic;
using System.Linq;
using OrdersPanel.Positions.Extensions;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Renderers.Table;
using a;

namespace PositionOperations
{
    internal static partial class PositionActions
    {
        public static void ModifyStopLoss(Position position, SlTpHolder holder) => SetStopLoss(position, holder);

        public static void ModifyTakeProfit(Position position, SlTpHolder holder) => SetTakeProfit(position, holder);

        public static void RemoveStopLoss(Position position) => CancelStopLoss(position);

        public static void RemoveStopLossAndTakeProfit(Position position)
        {
            CancelStopLoss(position);
            CancelTakeProfit(position);
        }

        /// <summary>Cancels the working orders that belong to the positions (their stop losses and take profits).</summary>
        public static void CancelOrders(List<Position> positions) =>
            System.Threading.Tasks.Task.Run(() => Core.Instance.Orders.Where(o => positions.Any(p => p.ConnectionId == o.ConnectionId && p.Id == o.PositionId))
                .ToList().ForEach(o => Core.Instance.CancelOrder(new CancelOrderRequestParameters { Order = o, SendingSource = al.쓧() })));

        public static void CancelOrders(Symbol symbol) =>
            System.Threading.Tasks.Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(symbol, al.쓧()));

        public static void CancelOrders(Account account) =>
            System.Threading.Tasks.Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(account, al.쓧()));

        public static void CancelAllOrders() =>
            System.Threading.Tasks.Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(al.쓧()));

        /// <summary>
        /// Closes the position against opposite positions of its symbol: type 0 or 1 those of the same instrument, 2 the long
        /// ones, 3 the short ones, 4 those of its connection, 5 those of its account; one (or, with multiple, all of them).
        /// </summary>
        public static void CloseByOrderType(Position position, int type, bool multiple) =>
            System.Threading.Tasks.Task.Run(() =>
            {
                double left = position.Quantity;
                foreach (var other in OppositePositions(position, type).Take(multiple ? int.MaxValue : 1))
                {
                    double quantity = System.Math.Min(left, other.Quantity);
                    if (quantity <= 0)
                        break;
                    Core.Instance.ClosePosition(new ClosePositionRequestParameters { Position = other, CloseQuantity = quantity, SendingSource = al.쓧() });
                    Core.Instance.ClosePosition(new ClosePositionRequestParameters { Position = position, CloseQuantity = quantity, SendingSource = al.쓧() });
                    left -= quantity;
                }
            });

        /// <summary>The first selected position can be closed by another (an opposite one of its symbol).</summary>
        public static bool HasClosablePositions(Table table)
        {
            var position = table.GetSelectedPositions().FirstOrDefault();
            return position != null && OppositePositions(position, 0).Any();
        }

        private static IEnumerable<Position> OppositePositions(Position position, int type) =>
            Core.Instance.Positions.Where(p => p != position && p.Side != position.Side && position.Symbol.IsSameAs(p.Symbol) && type switch
            {
                2 => p.Side == Side.Buy,
                3 => p.Side == Side.Sell,
                4 => p.ConnectionId == position.ConnectionId,
                5 => p.Account == position.Account,
                _ => true,
            });
    }
}
