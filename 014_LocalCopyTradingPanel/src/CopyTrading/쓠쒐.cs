/*
 * Copies each change of the bot's orders to its followers. The constructor subscribes to the
 * platform's order history. Each entry from the bot's own account is classified by the request
 * manager and queued on the action processor, which runs it on all active followers in parallel.
 * Copy sends it to place, modify, cancel, release or group-link. Each follower's LinkedOrders
 * pairs a lead order id with its copy's id, and Modify and Cancel find their target only through
 * it. The timer cleans up the manager and drives one OCO linker per follower.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using LocalCopyTradingPanel;
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.Misc;
using LocalCopyTradingPanel.Misc.Managers;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;

namespace LocalCopyTradingPanel.CopyTrading;

/// <summary>
/// Request copying: each change of an order on the bot's account (one that was not there when copying began) is repeated
/// on every active follower as LocalCopyTradingRequestManager tells from the order's history: place, modify, cancel,
/// link. The follower's quantity is the lead's times its multiplier, or scaled by the two accounts' balances.
/// </summary>
internal sealed class 쓠쒐 : RequestProcessorBase
{
    /// <summary>
    /// Keeps each lead order's history so that every new entry can be turned into one operation;
    /// processed orders are dropped on each timer tick.
    /// </summary>
    readonly LocalCopyTradingRequestManager requests = new();
    /// <summary>
    /// Concurrent because Copy runs on several threads at once, one per follower; a follower's
    /// linker is created the first time one of its orders carries a group id.
    /// </summary>
    readonly ConcurrentDictionary<CopyTradersReversePosition, OcoGroupLinker> linkers = new();

    public 쓠쒐(ILocalCopyParentContext bot) : base(bot)
    {
        // Events arrive from the moment the processor is built; OnOrderHistoryAdded drops them
        // while the bot is inactive.
        Core.Instance.OrdersHistoryAdded += this.OnOrderHistoryAdded;
    }

    public override void Dispose()
    {
        // Unsubscribing first means no new operation can be queued while the following activity is
        // being stopped.
        Core.Instance.OrdersHistoryAdded -= this.OnOrderHistoryAdded;
        this.StopFollowingActivity();
        base.Dispose();
        foreach (OcoGroupLinker linker in this.linkers.Values)
            linker.Dispose();
    }

    protected override void OnTimer(object e)
    {
        // Each tick also gives every follower's linker a turn at the groups registered with it.
        this.requests.CleanUpProcessedOrders();
        foreach (OcoGroupLinker linker in this.linkers.Values)
            linker.Process();
    }

    void OnOrderHistoryAdded(OrderHistory order)
    {
        // Orders listed in ExistingOrdersCache were there when copying began, so none of their
        // changes is ever copied.
        if (!this.bot.IsActive || order.ConnectionId != this.bot.ConnectionId || !Equals(order.Account, this.bot.Account)
            || this.bot.ExistingOrdersCache.Contains(order.Id))
            return;
        this.bot.UpdateOrderState(order.Id, order.Status);
        RequiredOperation operation = this.requests.SaveOrderAndGetRequiredOperation(order);
        this.logger.DebugLog(this.bot.Connection?.Name, $"{operation} {order.Id}");
        // A None operation queues nothing at all.
        if (operation == RequiredOperation.None)
            return;
        // Changes are applied in the order they came, each to all followers at once.
        this.actionProcessor.Push(() => Parallel.ForEach(this.bot.ActiveDependencies, this.parallelOptions, d => this.Copy(operation, order, d)));
    }

    void Copy(RequiredOperation operation, OrderHistory order, CopyTradersReversePosition dependency)
    {
        // Exceptions are caught per follower, so an unmapped symbol or a rejected request is
        // logged under that follower's connection and the other followers still get their copy.
        try
        {
            switch (operation)
            {
                case RequiredOperation.PlaceOrder:
                case RequiredOperation.PlaceOrderAggressive:
                    this.Place(order, dependency, operation == RequiredOperation.PlaceOrderAggressive);
                    break;
                case RequiredOperation.ModifyOrder:
                case RequiredOperation.ModifyToAggressiveZone:
                    this.Modify(order, dependency, operation == RequiredOperation.ModifyToAggressiveZone);
                    break;
                case RequiredOperation.CancelOrder:
                    this.Cancel(order, dependency);
                    break;
                case RequiredOperation.ClosePosition:
                    // The lead order is done: its copy is let go (the pair stays findable a while, then is dropped).
                    if (dependency.LinkedOrders.TryGetDirect(order.Id, out string copyId))
                        dependency.LinkedOrders.Unlink(order.Id, copyId, false);
                    break;
                case RequiredOperation.LinkOrders:
                    // The lead order's group id goes to this follower's linker, which is created
                    // here if needed.
                    this.linkers.GetOrAdd(dependency, d => new OcoGroupLinker(d)).Register(order.GroupId);
                    break;
            }
        }
        catch (Exception ex)
        {
            this.logger.LogError(dependency.Connection?.Name, ex.GetFullMessageRecursive());
        }
    }

    void Place(OrderHistory order, CopyTradersReversePosition dependency, bool aggressive)
    {
        // A lead order that is already linked is not placed twice, even if a place operation comes
        // again.
        if (dependency.LinkedOrders.ContainsDirect(order.Id))
            return;
        // The thrown exception carries the lead symbol's name and is logged by Copy.
        if (!dependency.TryGetMappedSymbol(order.Symbol, out Symbol symbol))
            throw new LocalCopyTradingException(order.Symbol.Name, null);
        var request = new PlaceOrderRequestParameters(order)
        {
            Symbol = symbol,
            Account = dependency.Account,
            Quantity = Quantity(order, dependency, symbol),
            StopLossItems = order.StopLossItems.ToList(),
            TakeProfitItems = order.TakeProfitItems.ToList(),
            SendingSource = this.GetSendingSource(),
        };
        // The scaled quantity can round to nothing on the follower's lot step; then no order is
        // sent and no link is made.
        if (request.Quantity <= 0)
            return;
        // An order already (part) filled on the lead is copied at market, so that the copy catches up.
        if (aggressive || order.Status == OrderStatus.Filled)
            request.OrderTypeId = symbol.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault(t => t.Behavior == OrderTypeBehavior.Market)?.Id ?? request.OrderTypeId;
        // An order that closes a lead position closes the follower's one on that symbol.
        if (!string.IsNullOrEmpty(((IOrder)order).PositionId) && this.TryFindPosition(dependency, symbol, order.Side == Side.Buy ? Side.Sell : Side.Buy, out Position position))
        {
            // A buy order closes a short, so the follower's position is looked up on the opposite
            // side of the lead order.
            request.PositionId = position.Id;
            this.MarkPositionUsed(dependency, position);
        }
        RoundPrices(request);
        TradingOperationResult result = Core.Instance.PlaceOrder(request);
        if (result.Status != TradingOperationResultStatus.Success)
            throw new LocalCopyTradingException(result.Message, request);
        // The pair is linked only after the follower accepted the order, so a failed place leaves
        // no link and a later modify places it again.
        dependency.LinkedOrders.Link(order.Id, result.OrderId);
        this.logger.LogTrading(dependency.Connection?.Name, FormatRequest(request));
        if (!string.IsNullOrEmpty(order.GroupId))
            this.linkers.GetOrAdd(dependency, d => new OcoGroupLinker(d)).Register(order.GroupId);
    }

    void Modify(OrderHistory order, CopyTradersReversePosition dependency, bool aggressive)
    {
        // With no linked copy, a modify is turned into a place, so a copy that failed or was never
        // made catches up on the lead's next change.
        Order copy = FindCopy(order, dependency);
        if (copy == null)
        {
            this.Place(order, dependency, aggressive);
            return;
        }
        // The quantity is worked out again from the lead's current total; with a multiplier, 2
        // lots times 1.5 on a lot step of 1 gives 3.
        var request = new ModifyOrderRequestParameters(copy)
        {
            Price = order.Price,
            TriggerPrice = order.TriggerPrice,
            Quantity = Quantity(order, dependency, copy.Symbol),
            StopLossItems = order.StopLossItems.ToList(),
            TakeProfitItems = order.TakeProfitItems.ToList(),
            SendingSource = this.GetSendingSource(),
        };
        // A partial fill on the lead moved its execution price: the copy follows it there.
        if (aggressive)
            request.SetExecutionPrice(order.GetExecutionPrice());
        RoundPrices(request);
        TradingOperationResult result = Core.Instance.ModifyOrder(request);
        // The exception is caught and logged by Copy for this follower only.
        if (result.Status != TradingOperationResultStatus.Success)
            throw new InvalidOperationException(result.Message);
        // When the modify comes back with a new order id, the pair is moved to that id so that
        // later modifies and cancels find the copy.
        if (!string.IsNullOrEmpty(result.OrderId) && result.OrderId != copy.Id)
        {
            dependency.LinkedOrders.Unlink(order.Id, copy.Id, true);
            dependency.LinkedOrders.Link(order.Id, result.OrderId);
        }
        this.logger.LogTrading(dependency.Connection?.Name, FormatRequest(request));
    }

    void Cancel(OrderHistory order, CopyTradersReversePosition dependency)
    {
        Order copy = FindCopy(order, dependency);
        if (copy == null)
            return;
        // The pair is removed before the cancel is sent, so it is gone even when the cancel
        // throws.
        dependency.LinkedOrders.Unlink(order.Id, copy.Id, true);
        var request = new CancelOrderRequestParameters { Order = copy, SendingSource = this.GetSendingSource() };
        TradingOperationResult result = Core.Instance.CancelOrder(request);
        if (result.Status != TradingOperationResultStatus.Success)
            throw new InvalidOperationException(result.Message);
        this.logger.LogTrading(dependency.Connection?.Name, FormatRequest(request));
    }

    /// <summary>
    /// Returns null when the lead order has no linked copy on this follower; otherwise the copy is
    /// looked up on the follower's connection.
    /// </summary>
    static Order FindCopy(OrderHistory order, CopyTradersReversePosition dependency) =>
        dependency.LinkedOrders.TryGetDirect(order.Id, out string copyId) ? Core.Instance.GetOrderById(copyId, dependency.ConnectionId) : null;

    /// <summary>
    /// Multiplier: the lead's quantity times the follower's multiplier; Percentage: the lead's quantity scaled to the
    /// follower's account (OrderRequestImpl.CalculateAccountFill). Both on the follower symbol's lot step.
    /// </summary>
    static double Quantity(OrderHistory order, CopyTradersReversePosition dependency, Symbol symbol) =>
        dependency.QuantityMode == global::LocalCopyTradingPanel.BusinessLayer.LocalCopyTradingQuantityMode.Multiplier
            ? CoreMath.RoundToIncrement(order.TotalQuantity * dependency.QuantityMultiplier, symbol.LotStep)
            : new PlaceOrderRequestParameters(order).CalculateAccountFill(symbol, dependency.Account);
}
