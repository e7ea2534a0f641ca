// Whether there are working orders to cancel: at all, of a symbol, of an account, or belonging to positions.
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;

namespace OrdersPanel.Common
{
    internal static class OrderChecks
    {
        public static bool HasOrders() => Core.Instance.GetOrdersAndLocalOrders().Any();

        public static bool HasOrders(Symbol symbol) => Core.Instance.GetOrdersAndLocalOrders().Any(o => symbol.IsSameAs(o.Symbol));

        public static bool HasOrders(Account account) => Core.Instance.GetOrdersAndLocalOrders().Any(o => o.Account == account);

        public static bool HasOrders(List<Position> positions) =>
            Core.Instance.Orders.Any(o => positions.Any(p => p.ConnectionId == o.ConnectionId && p.Id == o.PositionId));
    }
}
