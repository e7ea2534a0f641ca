/*
 * Static helpers that act on orders through Core.Instance, used by the panel's menus, hot buttons
 * and hotkeys. Almost every operation runs its work inside Task.Run, so the caller returns at once
 * and any results or failures stay on the background task. Bulk cancels pass one filter (symbol,
 * account, side, order-type behavior or time in force) to AdvancedTradingOperations.CancelOrders.
 * ChangeOrdersToMarket and CancelSelectedOrders instead send one request per order. ModifyOrder
 * opens another plugin for the single selected order, or for the position that order belongs to.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OrdersPanel.Orders;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;

namespace OrdersPanel.Orders
{
    public static class OrdersOperations
    {
        private const string CategoryName = "Orders Panel";

        public static void ChangeOrdersToMarket(List<IOrder> orders)
        {
            Core.Instance.Loggers.Log(a.al.쓢쑾());
            // The list is read on the task after this method has returned, so the caller's list is
            // enumerated later on another thread.
            Task.Run(() =>
            {
                foreach (IOrder orderToModify in orders)
                {
                    // When the rules manager refuses an order, that order is skipped and the loop
                    // goes on with the rest.
                    if (Core.Instance.RulesManager.IsAllowed(a.al.쓀쓟(), orderToModify.Account, orderToModify.Symbol, orderToModify.OrderType).Status == TradingOperationStatus.Failure)
                    {
                        continue;
                    }

                    // The market order type is looked up for each order's own connection, so mixed
                    // connections each get their own type id.
                    OrderType marketOrderType = Core.Instance.OrderTypes.FirstOrDefault(ot => ot.ConnectionId == orderToModify.ConnectionId && ot.Behavior == OrderTypeBehavior.Market);
                    // If the connection has no market-behavior type, the order is left as it is.
                    if (marketOrderType is null)
                    {
                        continue;
                    }

                    // A buy takes the current ask and a sell the bid. For example, with bid 100.1
                    // and ask 100.2 a buy is sent at 100.2.
                    double price = orderToModify.Side == Side.Buy ? orderToModify.Symbol.Ask : orderToModify.Symbol.Bid;
                    // The request starts from the existing order, so only the price, order type
                    // and sending source change.
                    var modifyOrderRequestParameters = new ModifyOrderRequestParameters(orderToModify)
                    {
                        Price = price,
                        OrderTypeId = marketOrderType.Id,
                        SendingSource = a.al.쓀쒪()
                    };
                    // Each order gets its own modify call, and the result is not inspected.
                    Core.Instance.ModifyOrder(modifyOrderRequestParameters);
                }
            });
        }

        public static void CancelSelectedOrders(List<IOrder> orders)
        {
            Core.Instance.Loggers.Log(a.al.쓢쓎());
            // One cancel request is sent per order, one after another, on a single task.
            Task.Run(() => orders.ForEach(order => Core.Instance.CancelOrder(new CancelOrderRequestParameters { Order = order, SendingSource = a.al.쓀쒪() })));
        }

        public static void CancelSelectedOrders(Table table)
        {
            // The selection is read on the calling thread before the task starts.
            CancelSelectedOrders(table.GetSelectedItems<IOrder>());
        }

        public static void CancelOrdersBySymbol(Symbol symbol)
        {
            // Cancels every order of the symbol, not only those shown or selected.
            Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(symbol, a.al.쓀쒪()));
        }

        public static void CancelOrdersByAccount(Account account)
        {
            Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(account, a.al.쓀쒪()));
        }

        public static void CancelAllOrders()
        {
            Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(a.al.쓀쒪()));
        }

        public static void CancelBuy()
        {
            // Cancels by side. The methods below use order-type behavior and then time in force as
            // the filter.
            Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(Side.Buy, a.al.쓀쒪()));
        }

        public static void CancelSell()
        {
            Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(Side.Sell, a.al.쓀쒪()));
        }

        public static void CancelLimits()
        {
            Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(OrderTypeBehavior.Limit, a.al.쓀쒪()));
        }

        public static void CancelStops()
        {
            Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(OrderTypeBehavior.Stop, a.al.쓀쒪()));
        }

        public static void CancelDays()
        {
            Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(TimeInForce.Day, a.al.쓀쒪()));
        }

        public static void CancelGTCs()
        {
            Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(TimeInForce.GTC, a.al.쓀쒪()));
        }

        public static void CancelBySelectedSymbol(Table table)
        {
            // Only the first selected order picks the symbol, and then all orders on that symbol
            // are cancelled. An empty or null selection returns before any task starts.
            Symbol symbol = table.GetSelectedItems<IOrder>()?.FirstOrDefault()?.Symbol;
            if (symbol is null)
            {
                return;
            }

            Task.Run(() => Core.Instance.AdvancedTradingOperations.CancelOrders(symbol, a.al.쓀쒪()));
        }

        public static void ModifyOrder(Table table)
        {
            Task.Run(() =>
            {
                // Unlike the cancel overload, the selection is read inside the task.
                List<IOrder> selectedItems = table.GetSelectedItems<IOrder>();
                // Exactly one selected order is required; zero or several do nothing.
                if (selectedItems is null || selectedItems.Count != 1)
                {
                    return;
                }

                // Orders without a position id open one plugin with the order itself. Orders tied
                // to a position open another plugin with that position.
                if (string.IsNullOrEmpty(selectedItems[0].PositionId))
                {
                    Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                    {
                        Name = a.al.쓉(),
                        Parameters = new PluginParameters(a.al.쓠(), selectedItems[0]),
                        Marker = a.al.쒘() + selectedItems[0].Id
                    });
                }
                else
                {
                    // The position must match both the connection and the id. If it is not found,
                    // nothing opens.
                    Position position = Core.Instance.Positions.FirstOrDefault(p => p.ConnectionId == selectedItems[0].ConnectionId && p.Id == selectedItems[0].PositionId);
                    if (position is null)
                    {
                        return;
                    }
                    Application.Instance.SendCommand(new ApplicationCommandOpenPlugin
                    {
                        Name = a.al.쓺(),
                        Parameters = new PluginParameters(a.al.쓠(), position),
                        Marker = a.al.쒤() + position.Id
                    });
                }
            });
        }

        public static void LinkOCO(List<IOrder> orders)
        {
            Task.Run(() =>
            {
                // An empty list sends nothing. Otherwise all orders go in one request on the first
                // order's connection.
                if (!orders.Any())
                {
                    return;
                }

                Core.Instance.SendCustomRequest(orders.First().ConnectionId, new LinkOCORequestParameters { OrdersToLink = orders });
            });
        }
    }
}
