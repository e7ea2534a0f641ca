/*
 * Runs position-level trading commands for a positions table: breakeven, flatten, close and
 * reverse at several scopes, and placing, moving or cancelling stop-loss and take-profit orders.
 * Nearly every public method wraps a call on Core.Instance or its AdvancedTradingOperations in a
 * background task and returns at once, so callers never receive the result. Most bulk operations
 * pass their outcome to NotifyFailure. Overloads that take a Table act only on the first selected
 * position. SetStopLoss and SetTakeProfit go through ApplySlTp, which cancels, modifies or places
 * an order depending on whether the position already has that order and whether a holder is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.PresentationLayer.Plugins;
using TradingPlatform.PresentationLayer.Renderers.Table;
using OrdersPanel.Positions.Extensions;
using a;

namespace PositionOperations
{
    internal static partial class PositionActions
    {
        private const string PanelName = "Positions Panel";

        /// <summary>
        /// When openSettings is true, the offset argument is ignored. A plugin-open command is
        /// sent, marked with the position Id, and breakeven runs only when the plugin invokes the
        /// supplied Action&lt;int&gt; with the offset it selects. Otherwise breakeven starts at
        /// once with the given offset.
        /// </summary>
        public static void Breakeven(Position position, int offset, bool openSettings = false)
        {
            if (openSettings)
            {
                Application.Instance.SendCommand
                    ((ApplicationCommand)new ApplicationCommandOpenPlugin()
                    {
                        Name = al.쒍(),
                        Marker = position?.Id,
                        Parameters = new PluginParameters(al.쑽(), new Action<int>(selectedOffset =>
                            System.Threading.Tasks.Task.Run<AdvancedTradingOperationResult>(() =>
                            Core.Instance.AdvancedTradingOperations.BreakEven(position, selectedOffset, al.쓧()))))
                    });
            }
            else
            {
                System.Threading.Tasks.Task.Run<AdvancedTradingOperationResult>(() => 
                Core.Instance.AdvancedTradingOperations.BreakEven(position, offset, al.쓧()));
            }
        }

        /// <summary>
        /// Uses only the first selected position with a zero offset and no settings dialog; an
        /// empty selection does nothing.
        /// </summary>
        public static void Breakeven(Table table)
        {
            Position position = Enumerable.FirstOrDefault<Position>(table.GetSelectedPositions());
            if (position != null)
                Breakeven(position, 0);
        }

        public static void Flatten() =>
            System.Threading.Tasks.Task.Run<AdvancedTradingOperationResult>(() => 
            Core.Instance.AdvancedTradingOperations.Flatten(al.쓧()));

        /// <summary>
        /// The result is passed to NotifyFailure on the worker thread instead of being returned.
        /// </summary>
        public static void CloseAllPositions() =>
            System.Threading.Tasks.Task.Run((System.Action)(() => Core.Instance.AdvancedTradingOperations.ClosePositions(al.쓧()).NotifyFailure()));

        /// <summary>
        /// The sequence is enumerated inside the task, so it is read later on the worker thread,
        /// not at call time. Each position's reversal result goes to NotifyFailure separately.
        /// </summary>
        public static void ReversePositions(IEnumerable<Position> positions) =>
            System.Threading.Tasks.Task.Run((System.Action)(() =>
           {
               foreach (Position position in positions)
                   AdvancedTradingOperationResultExtensions.NotifyFailure(Core.Instance.AdvancedTradingOperations.ReversePosition(position.Symbol, position.Account, al.쓧()));
           }));

        /// <summary>
        /// The log entry is written synchronously before the task starts. Each position is then
        /// closed in turn inside a single task. Quantity is read when the task reaches that
        /// position, so it closes whatever quantity the position holds at that moment. The results
        /// of ClosePosition are discarded.
        /// </summary>
        public static void ClosePositions(List<Position> positions)
        {
            Core.Instance.Loggers.Log(al.쓈(), (LoggingLevel)1, (string)null);
            System.Threading.Tasks.Task.Factory.StartNew((System.Action)(() =>
           {
               positions.ForEach(position =>
              {
                  Core core = Core.Instance;
                  ClosePositionRequestParameters requestParameters = new ClosePositionRequestParameters();
                  requestParameters.Position = position;
                  requestParameters.CloseQuantity = position.Quantity;
                  requestParameters.SendingSource = al.쓧();
                  core.ClosePosition(requestParameters);
              });
           }));
        }

        /// <summary>
        /// Closes every position on the symbol; the Account overload below does the same for every
        /// position on the account.
        /// </summary>
        public static void ClosePositions(Symbol symbol) =>
            System.Threading.Tasks.Task.Run((System.Action)(() => AdvancedTradingOperationResultExtensions.NotifyFailure(Core.Instance.AdvancedTradingOperations.ClosePositions(symbol, al.쓧()))));

        public static void ClosePositions(Account account) =>
            System.Threading.Tasks.Task.Run((System.Action)(() => AdvancedTradingOperationResultExtensions.NotifyFailure(Core.Instance.AdvancedTradingOperations.ClosePositions(account, al.쓧()))));

        public static void ReversePositions(Symbol symbol) =>
            System.Threading.Tasks.Task.Run((System.Action)(() => AdvancedTradingOperationResultExtensions.NotifyFailure(Core.Instance.AdvancedTradingOperations.ReversePositions(symbol, al.쓧()))));

        public static void ReversePositions(Account account) =>
            System.Threading.Tasks.Task.Run((System.Action)(() => AdvancedTradingOperationResultExtensions.NotifyFailure(Core.Instance.AdvancedTradingOperations.ReversePositions(account, al.쓧()))));

        public static void ReverseAllPositions() =>
            System.Threading.Tasks.Task.Run((System.Action)(() => AdvancedTradingOperationResultExtensions.NotifyFailure(Core.Instance.AdvancedTradingOperations.ReversePositions(al.쓧()))));

        /// <summary>
        /// ApplySlTp reads position.StopLoss inside the task, so it sees the order as it stands
        /// when the task runs. A null holder cancels an existing stop-loss.
        /// </summary>
        public static void SetStopLoss(Position position, SlTpHolder holder) =>
            System.Threading.Tasks.Task.Factory.StartNew((System.Action)(() => ApplySlTp(position, position.StopLoss, holder)));

        public static void SetTakeProfit(Position position, SlTpHolder holder) =>
            System.Threading.Tasks.Task.Factory.StartNew((System.Action)(() => ApplySlTp(position, position.TakeProfit, holder)));

        /// <summary>
        /// Logging comes before the null checks, so an entry is written even when there is nothing
        /// to cancel. The TradingOperationResult from the task is never observed.
        /// </summary>
        public static void CancelStopLoss(Position position)
        {
            Core.Instance.Loggers.Log(al.쓛(), (LoggingLevel)1, (string)null);
            if (position == null || position.StopLoss == null)
                return;
            System.Threading.Tasks.Task.Factory.StartNew<TradingOperationResult>(() =>
           {
               Core core = Core.Instance;
               CancelOrderRequestParameters requestParameters = new CancelOrderRequestParameters();
               requestParameters.Order = (IOrder)position.StopLoss;
               requestParameters.SendingSource = al.쓧();
               return core.CancelOrder(requestParameters);
           });
        }

        /// <summary>
        /// Mirrors CancelStopLoss, but targets the take-profit order.
        /// </summary>
        public static void CancelTakeProfit(Position position)
        {
            Core.Instance.Loggers.Log(al.쓸(), (LoggingLevel)1, (string)null);
            if (position == null || position.TakeProfit == null)
                return;
            System.Threading.Tasks.Task.Factory.StartNew<TradingOperationResult>(() =>
           {
               Core core = Core.Instance;
               CancelOrderRequestParameters requestParameters = new CancelOrderRequestParameters();
               requestParameters.Order = (IOrder)position.TakeProfit;
               requestParameters.SendingSource = al.쓧();
               return core.CancelOrder(requestParameters);
           });
        }

        public static void CloseNegativePositions() =>
            System.Threading.Tasks.Task.Run((System.Action)(() => 
            AdvancedTradingOperationResultExtensions.NotifyFailure(Core.Instance.AdvancedTradingOperations.CloseNegativePositions(al.쓧()))));

        public static void ClosePositivePositions() =>
            System.Threading.Tasks.Task.Run((System.Action)(() => 
            AdvancedTradingOperationResultExtensions.NotifyFailure(Core.Instance.AdvancedTradingOperations.ClosePositivePositions(al.쓧()))));

        /// <summary>
        /// Closes positions selected by Side.Buy; CloseSellPositions below does the same with
        /// Side.Sell.
        /// </summary>
        public static void CloseBuyPositions() =>
            System.Threading.Tasks.Task.Run((System.Action)(() => 
            AdvancedTradingOperationResultExtensions.NotifyFailure(Core.Instance.AdvancedTradingOperations.ClosePositions(Side.Buy, al.쓧()))));

        public static void CloseSellPositions() =>
            System.Threading.Tasks.Task.Run((System.Action)(() => 
            AdvancedTradingOperationResultExtensions.NotifyFailure(Core.Instance.AdvancedTradingOperations.ClosePositions(Side.Sell, al.쓧()))));

        /// <summary>
        /// Closes all positions on the selected position's symbol, not only the selected row.
        /// Symbol?.Name keeps the log line from throwing on a null symbol, but that null symbol is
        /// still passed to ClosePositions.
        /// </summary>
        public static void CloseSymbolPositions(Table table)
        {
            Position position = Enumerable.FirstOrDefault<Position>(table.GetSelectedPositions());
            if (position == null)
                return;
            Core.Instance.Loggers.Log(al.쒄() + position.Symbol?.Name, (LoggingLevel)1, (string)null);
            ClosePositions(position.Symbol);
        }

        /// <summary>
        /// The selection is read inside the task, not at call time. The first selected position
        /// supplies a symbol and account pair for Flatten, and the result is not checked.
        /// </summary>
        public static void FlattenSelected(Table table)
        {
            System.Threading.Tasks.Task.Run((System.Action)(() =>
           {
               Position position = Enumerable.FirstOrDefault<Position>(table.GetSelectedPositions());
               if (position == null)
                   return;
               Symbol symbol = position.Symbol;
               Account account = position.Account;
               Core.Instance.AdvancedTradingOperations.Flatten(symbol, account, al.쓧());
           }));
        }

        /// <summary>
        /// Checks run in a fixed order. First, the selection must hold a position for which
        /// breakeven is possible. If the symbol or the account uses gross netting, the
        /// allowed-operations flag decides alone, and the rule and order checks are skipped.
        /// Otherwise the rule check must report OK, and at least one order linked by PositionId
        /// must be a trailing stop or a stop type. For example, on a net account where the rule
        /// check is OK but only a limit order is attached, the result is false.
        /// </summary>
        public static bool CanBreakeven(Table table)
        {
            Position position1;
            // The null-conditional chain makes a null table, a null selection or an empty
            // selection return false.
            position1 = table?.SelectedItems?.FirstOrDefault()?.DataObject as Position;
            if (position1 == null)
            {
                return false;
            }
            if (!position1.IsBreakevenPossible())
            {
                return false;
            }
            if (position1.Symbol.NettingType == NettingType.Gross || position1.Account.NettingType == NettingType.Gross)
            {
                return TradingOperationsProcessor.GetAllowedOperationsFor(position1.Symbol, position1.Account).AllowBreakEven;
            }
            if (Core.Instance.RulesManager.IsAllowed(al.쒓(), position1.Account, position1.Symbol).Status != TradingOperationStatus.OK)
            {
                return false;
            }
            var orders = Core.Instance.Orders.Where(o => o.PositionId == position1.Id);
            if (!orders.Any(o =>
                    o.OrderType.Behavior == OrderTypeBehavior.TrailingStop ||
                    o.OrderType.Behavior == OrderTypeBehavior.StopLimitOrStopMarket))
                return false;
            return true;
        }


        /// <summary>
        /// Four cases. An existing order with a null holder is cancelled. An existing order with a
        /// holder is modified. A missing order with a holder leads to a new closing order being
        /// placed. A missing order with a null holder does nothing.
        /// </summary>
        private static void ApplySlTp(Position position, Order order, SlTpHolder tpsl)
        {
            Core.Instance.Loggers.Log(al.쒦(), (LoggingLevel)1, (string)null);
            Symbol symbol = position.Symbol;
            Side side = position.Side;
            if (order != null)
            {
                if (tpsl == null)
                {
                    Core core = Core.Instance;
                    CancelOrderRequestParameters requestParameters = new CancelOrderRequestParameters
                    {
                        Order = (IOrder)order
                    };
                    requestParameters.SendingSource = al.쓧();
                    core.CancelOrder(requestParameters);
                }
                else
                {
                    // On the trailing branch, only the order type and the trail offset are set;
                    // the holder price is used directly as the offset.
                    ModifyOrderRequestParameters requestParameters = new ModifyOrderRequestParameters((IOrder)order);
                    if (tpsl.IsTrailing)
                    {
                        requestParameters.OrderTypeId = al.쓗();
                        requestParameters.TrailOffset = tpsl.Price;
                    }
                    else
                    {
                        // An offset is signed by order kind and side. For a buy position with
                        // CloseOwnOrder and Price 10, the multiplier is -1, so
                        // CalculatePrice(current, -10) puts the stop on the far side of the
                        // current price. A counter-order on the same buy gets +1, and a sell
                        // position flips both signs. With Absolute measurement, Price is used as
                        // is.
                        double price = tpsl.PriceMeasurement == PriceMeasurement.Absolute ? tpsl.Price : symbol.CalculatePrice(position.CurrentPrice, tpsl.Price * (tpsl.Type == CloseOrderType.CloseOwnOrder ? side == Side.Buy ? -1.0 : 1.0 : side == Side.Buy ? 1.0 : -1.0));
                        if (tpsl.Type == CloseOrderType.CloseOnCounterorder)
                        {
                            // The order type is looked up on the existing order's own connection.
                            // A missing connection, missing type list or absent Immediate type
                            // leaves OrderTypeId null. A counter-order sets Price, while the stop
                            // branch below sets TriggerPrice.
                            requestParameters.OrderTypeId = Core.Instance.Connections[order.ConnectionId]?.BusinessObjects?.OrderTypes?.FirstOrDefault<OrderType>(_ => _.Behavior == OrderTypeBehavior.Immediate)?.Id;
                            requestParameters.Price = price;
                        }
                        else
                        {
                            requestParameters.OrderTypeId = Core.Instance.Connections[order.ConnectionId]?.BusinessObjects?.OrderTypes?.FirstOrDefault<OrderType>(_ => _.Behavior == OrderTypeBehavior.StopLimitOrStopMarket)?.Id;
                            requestParameters.TriggerPrice = price;
                        }
                        requestParameters.SendingSource = al.쓧();
                    }
                    Core.Instance.ModifyOrder(requestParameters);
                }
            }
            else
            {
                if (tpsl == null)
                    return;
                double price = tpsl.Price;
                // Uses the same signed-offset rule as the modify branch. With Absolute
                // measurement, the holder price is used unchanged.
                if (tpsl.PriceMeasurement == PriceMeasurement.Offset)
                    price = symbol.CalculatePrice(position.CurrentPrice, tpsl.Price * (tpsl.Type == CloseOrderType.CloseOwnOrder ? side == Side.Buy ? -1.0 : 1.0 : side == Side.Buy ? 1.0 : -1.0));
                // Own-order closes become a stop or trailing stop, while counter-orders become an
                // immediate (limit) order; the holder price is sent as trail offset, and the value
                // computed here as trigger price or price to match.
                OrderTypeBehavior behavior = tpsl.Type == CloseOrderType.CloseOwnOrder ? (tpsl.IsTrailing ? OrderTypeBehavior.TrailingStop : OrderTypeBehavior.StopLimitOrStopMarket) : OrderTypeBehavior.Immediate;
                // Order types come from the position's connection. A match needs the chosen
                // behavior and bit value 2 set in Usage. With no connection, no type list or no
                // match, OrderTypeId is left null.
                OrderType[] orderTypes = Core.Instance.Connections[position.ConnectionId]?.BusinessObjects?.OrderTypes;
                OrderType orderType = orderTypes != null ? 
                    Enumerable.FirstOrDefault<OrderType>(orderTypes, 
                    (Func<OrderType, bool>)(
                    _ => _.Behavior == behavior && ((int)_.Usage & 2) == 2)) : null;
                // The closing order takes the opposite side and the full current quantity, and is
                // tied to the position through PositionId.
                PlaceOrderRequestParameters requestParameters = new PlaceOrderRequestParameters()
                {
                    Symbol = symbol,
                    Account = position.Account,
                    Side = position.Side == Side.Buy ? Side.Sell : Side.Buy,
                    Quantity = position.Quantity,
                    OrderTypeId = (orderType != null ? orderType.Id : null),
                    PositionId = position.Id,
                    SendingSource = al.쓧()
                };
                // TrailingStop can only arise from CloseOwnOrder with IsTrailing set, and then
                // only the raw holder price is sent as trail offset.
                if (behavior == OrderTypeBehavior.TrailingStop)
                    requestParameters.TrailOffset = tpsl.Price;
                else if (behavior == OrderTypeBehavior.StopLimitOrStopMarket)
                    requestParameters.TriggerPrice = price;
                else
                    requestParameters.Price = price;
                Core.Instance.PlaceOrder(requestParameters);
            }
        }
    }
}
