/*
 * Copies trading activity from a parent trading context to each of its active dependencies.
 * Requests sent on the parent connection are recorded in a TransactionController, so a later order
 * history can be traced back to the request that caused it, such as a position close, a cancel-all
 * or part of a group operation. Each parent order history updates the parent portfolio and is
 * turned into a RequiredOperation. That operation is queued on ActionProcessor and then fanned out
 * in parallel to the dependencies, which place, modify, cancel, close or group-link their own
 * orders and record parent-to-follower order id links. Histories that belong to a dependency
 * instead update that follower's portfolio and drop links once an order finishes. InitUpdates must
 * run before any events arrive, and each timer tick prunes old records and synchronizes the
 * per-follower order linkers.
 */
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.Misc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;
using a;

namespace LocalCopyTradingPanel.Trading
{
    /// <summary>
    /// ParentContext, Logger, ActionProcessor, ParallelOptions, GetSendingSource and the
    /// OnTimerTick hook are inherited from CopyTradingControllerBase.
    /// </summary>
    internal class OrderCopyController : CopyTradingControllerBase
    {
        /// <summary>
        /// Decides which RequiredOperation a parent order history calls for. OnTimerTick prunes its
        /// state every 61 ticks.
        /// </summary>
        private readonly OrderHistoryController _orderHistoryController;
        /// <summary>
        /// Tracks the parent connection's positions and orders. Items are cloned at event time, so
        /// a queued action still sees the values as they were when its history arrived.
        /// </summary>
        private readonly PortfolioTracker _portfolio;
        /// <summary>
        /// Holds requests seen on the parent connection. TryGetTargetRequest maps an order history
        /// back to its request, which selects the close-position, cancel-all and group-operation
        /// paths.
        /// </summary>
        private readonly TransactionController _transactionController;
        /// <summary>
        /// Holds one DependencyState per follower, created on first use by GetDependencyState.
        /// Parallel per-dependency callbacks and the timer-driven linker task both read it, so
        /// every access locks _dependencyStatesLock.
        /// </summary>
        private readonly Dictionary<DependencyContext, DependencyState> _dependencyStates;
        private readonly object _dependencyStatesLock;
        /// <summary>
        /// Counts timer ticks since the last order-history cleanup. Reset to 0 after each cleanup.
        /// </summary>
        private int _orderHistoryCleanerCount;
        private int _transactionCleanerCount;
        /// <summary>
        /// Non-null while a SynchronizeLinkers run is in flight. OnTimerTick starts a new run only
        /// after OnStateManageCompleted has cleared it.
        /// </summary>
        private Task _stateManageTask;
        /// <summary>
        /// Pairs of cancel-all request id and follower that CancelOrder has already handled. The
        /// set itself is the lock object for reads and writes.
        /// </summary>
        private readonly HashSet<(long RequestId, DependencyContext Dependency)> _handledCancelAllRequests;
        /// <summary>
        /// Runs the delayed force-execute actions on its own queue, separate from ActionProcessor.
        /// It is started only while the parent context is active.
        /// </summary>
        private readonly ActionBufferedProcessor _orderProcessor;

        /// <summary>
        /// Builds the helper objects only. No events are subscribed and the parent portfolio does
        /// not receive updates until InitUpdates is called.
        /// </summary>
        public OrderCopyController(ParentTradingContext context) : base(context)
        {
            this._orderHistoryController = new OrderHistoryController();
            this._portfolio = new PortfolioTracker(context);
            this._transactionController = new TransactionController();
            this._dependencyStates = new Dictionary<DependencyContext, DependencyState>();
            this._dependencyStatesLock = new object();
            this._handledCancelAllRequests = new HashSet<(long RequestId, DependencyContext Dependency)>();
            this._orderProcessor = new ActionBufferedProcessor();
        }

        /// <summary>
        /// Subscribes the parent portfolio and both Core events. _orderProcessor starts here only
        /// when the context is already active; otherwise a later Reset starts it.
        /// </summary>
        public override void InitUpdates()
        {
            base.InitUpdates();
            this._portfolio.InitUpdates(this.ParentContext.Settings.IncludeExistingPositionsEnabled);
            Core.Instance.OrdersHistoryAdded += this.OnOrderHistoryAdded;
            Core.Instance.NewRequest += this.OnNewRequest;
            if (this.ParentContext.IsActive)
            {
                this._orderProcessor.Start();
            }
        }

        /// <summary>
        /// Stops the force-execute queue and unsubscribes before disposing each follower's linker
        /// and portfolio. The dictionary itself is not cleared here.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this._orderProcessor.Stop();
            Core.Instance.OrdersHistoryAdded -= this.OnOrderHistoryAdded;
            Core.Instance.NewRequest -= this.OnNewRequest;
            lock (this._dependencyStatesLock)
            {
                foreach (DependencyState state in this._dependencyStates.Values)
                {
                    state.Dispose();
                }
            }
        }

        /// <summary>
        /// Brings the controller back to a fresh state. Per-follower states are disposed and
        /// removed, so GetDependencyState rebuilds their linkers and portfolios on next use. When
        /// the context is active, the parent portfolio is subscribed again and the force-execute
        /// queue is started; otherwise the queue is stopped.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            this._portfolio.Reset();
            this._transactionController.Reset();
            lock (this._dependencyStatesLock)
            {
                foreach (DependencyState state in this._dependencyStates.Values)
                {
                    state.Dispose();
                }
                this._dependencyStates.Clear();
            }
            if (this.ParentContext.IsActive)
            {
                this._portfolio.InitUpdates(this.ParentContext.Settings.IncludeExistingPositionsEnabled);
                this._orderProcessor.Start();
            }
            else
            {
                this._orderProcessor.Stop();
            }
        }

        /// <summary>
        /// Runs as one ActionProcessor action for a single parent history. It applies the operation
        /// to every eligible dependency in parallel and blocks until all of them are done, so the
        /// next queued action never overlaps this one.
        /// </summary>
        private void ProcessRequiredOperation(RequiredOperation requiredOperation, OrderHistory orderHistory, TrackedPortfolioItem parentPortfolioItem, GroupTradingOperation groupTradingOperation)
        {
            this.Logger.DebugLog(this.ParentContext.ToString(), bd.쓴쓅(), bd.쓴쓬());
            // Without a group operation every active dependency is kept. With one, dependencies
            // that report themselves related to that group operation are left out.
            List<DependencyContext> dependencies = this.ParentContext.ActiveDependencies.Where(dependency =>
            {
                if (groupTradingOperation == null)
                {
                    return true;
                }
                return !dependency.IsRelatedTradingGroupOperation(groupTradingOperation);
            }).ToList();
            this.Logger.DebugLog(this.ParentContext.ToString(), bd.쓴쒰() + string.Join(bd.쓢쒷(), from dependency in dependencies
                                                                                          select dependency.ToString()), bd.쓴쓬());
            if (dependencies.Count > 0)
            {
                // GetResultWithoutContextCapturing waits on the ForEachAsync task, and
                // ParallelOptions bounds the concurrency. Each callback does its work
                // synchronously and returns an already-completed ValueTask.
                TradingPlatform.BusinessLayer.TaskExtensions.GetResultWithoutContextCapturing(Parallel.ForEachAsync(dependencies, this.ParallelOptions, (dependency, cancellationToken) =>
                {
                    Symbol symbol;
                    // A follower whose connection has no matching symbol is skipped and only
                    // logged.
                    if (!dependency.TryFindSymbol(orderHistory.Symbol, out symbol, bd.쓴쓬()))
                    {
                        this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쒾()}{orderHistory.Symbol}", bd.쓴쓬());
                        return ValueTask.CompletedTask;
                    }
                    // The follower's item is cloned, so quantity calculations work on a snapshot.
                    // A missing follower portfolio or item yields null, and that follower is
                    // skipped.
                    TrackedPortfolioItem dependencyPortfolioItem = this.GetPortfolio(dependency, bd.쓴쓬())?.GetItem(symbol)?.Clone() as TrackedPortfolioItem;
                    if (dependencyPortfolioItem == null)
                    {
                        this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쒃()}{symbol}", bd.쓴쓬());
                        return ValueTask.CompletedTask;
                    }
                    PortfolioActionInfo actionInfo = new PortfolioActionInfo
                    {
                        ParentPortfolioItem = parentPortfolioItem,
                        DependencyPortfolioItem = dependencyPortfolioItem
                    };
                    // ExecuteRequiredOperation catches and logs its own exceptions, so a failure
                    // on one follower does not stop the parallel loop for the others.
                    this.ExecuteRequiredOperation(requiredOperation, orderHistory, dependency, actionInfo);
                    return ValueTask.CompletedTask;
                }));
            }
            else
            {
                this.Logger.DebugLog(this.ParentContext.ToString(), bd.쓴쓁(), bd.쓴쓬());
            }
            this.Logger.DebugLog(this.ParentContext.ToString(), bd.쓴쒝(), bd.쓴쓬());
        }

        /// <summary>
        /// Maps each RequiredOperation to a handler; the aggressive variants only set
        /// forceToAggressiveZone. Any exception is logged with its full message chain and is not
        /// rethrown, and values without a case do nothing.
        /// </summary>
        private void ExecuteRequiredOperation(RequiredOperation requiredOperation, OrderHistory orderHistory, DependencyContext dependency, PortfolioActionInfo actionInfo)
        {
            try
            {
                this.Logger.DebugLog(dependency.ToString(), $"{bd.쓴쓦()}{requiredOperation}{bd.쓢쒷()}{orderHistory}", bd.쓴쓬());
                switch (requiredOperation)
                {
                    case RequiredOperation.PlaceOrder:
                        this.PlaceOrder(orderHistory, dependency, actionInfo, false);
                        break;
                    case RequiredOperation.PlaceOrderAggressive:
                        this.PlaceOrder(orderHistory, dependency, actionInfo, true);
                        break;
                    case RequiredOperation.ModifyOrder:
                        this.ModifyOrder(orderHistory, dependency, actionInfo, false);
                        break;
                    case RequiredOperation.ModifyToAggressiveZone:
                        this.ModifyOrder(orderHistory, dependency, actionInfo, true);
                        break;
                    case RequiredOperation.CancelOrder:
                        this.CancelOrder(orderHistory, dependency);
                        break;
                    case RequiredOperation.LinkOrders:
                        this.LinkOrders(orderHistory, dependency);
                        break;
                }
            }
            catch (Exception ex)
            {
                this.Logger.LogError(dependency.ToString(), ex.GetFullMessageRecursive(), null, bd.쓴쓬());
            }
            finally
            {
                this.Logger.DebugLog(dependency.ToString(), $"{bd.쓴쒂()}{requiredOperation}{bd.쓢쒷()}{orderHistory}", bd.쓴쓬());
            }
        }

        /// <summary>
        /// Creates the follower's copy of a parent order. If the parent's request was a position
        /// close, it closes a share of the follower's position instead. Otherwise it places an
        /// order synchronously and records the parent id to follower id link.
        /// </summary>
        private void PlaceOrder(OrderHistory orderHistory, DependencyContext dependency, PortfolioActionInfo actionInfo, bool forceToAggressiveZone)
        {
            string linkedOrderId;
            // An existing direct link means this parent order was already copied to this follower,
            // so a repeated history does not place a second order.
            if (dependency.LinkedOrders.TryGetDirect(orderHistory.Id, out linkedOrderId))
            {
                this.Logger.DebugLog(dependency.ToString(), $"{bd.쓴쒩()}{orderHistory.Id}{bd.쓀쓔()}{linkedOrderId}{bd.쓴쓉()}", bd.쓴쒘());
                return;
            }
            Symbol symbol;
            if (!dependency.TryFindSymbol(orderHistory.Symbol, out symbol, bd.쓴쒘()))
            {
                throw new Exception(bd.쓴쑿() + orderHistory.Symbol.Name);
            }
            double quantity;
            // Multiplier mode sizes from the portfolio snapshots and the multiplier. Any other
            // mode uses the largest quantity OrderRequestHelper allows for a copy of the parent
            // order on the follower account.
            if (dependency.QuantityMode == LocalCopyTradingQuantityMode.Multiplier)
            {
                quantity = this.CalculateQuantity(orderHistory, dependency, actionInfo, bd.쓴쒘());
            }
            else
            {
                quantity = OrderRequestHelper.CalculateMaximumQuantity(new PlaceOrderRequestParameters(orderHistory), symbol, dependency.Account);
            }
            // Aggressive mode replaces both results with target position minus current follower
            // position. This can be negative, and the sign is dropped later by Math.Abs.
            if (forceToAggressiveZone)
            {
                quantity = this.CalculateAggressiveQuantity(orderHistory, dependency, actionInfo, bd.쓴쒘());
            }
            this.Logger.DebugLog(dependency.ToString(), $"{bd.쓴쒠()}{symbol.FormatQuantity(quantity, true, false)}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쓴쒘());
            // A zero quantity for a non-empty parent order means nothing is left to copy. Example:
            // parent 5, multiplier 0.1, lot step 1 gives a cap of floor(0.5) = 0, so the method
            // returns.
            if (quantity == 0.0 && orderHistory.TotalQuantity > 0.0)
            {
                return;
            }
            RequestParameters requestParameters;
            // Only a close-position request takes this branch. Other request types fall through to
            // the normal place path below.
            if (this._transactionController.TryGetTargetRequest(orderHistory, out requestParameters))
            {
                if (requestParameters is ClosePositionRequestParameters closePositionRequestParameters)
                {
                    this.Logger.DebugLog(dependency.ToString(), $"{bd.쓴쒯()}{closePositionRequestParameters}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쓴쒘());
                    Position position;
                    // If the follower has no position on the closed position's side, nothing is
                    // closed and the method returns without error.
                    if (!this.TryFindPosition(dependency, symbol, closePositionRequestParameters.Position.Side, out position))
                    {
                        this.Logger.DebugLog(dependency.ToString(), $"{bd.쓴쒒()}{closePositionRequestParameters}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쓴쒘());
                        return;
                    }
                    if (dependency.QuantityMode == LocalCopyTradingQuantityMode.Multiplier && closePositionRequestParameters.Position != null)
                    {
                        // When nothing of the master position remains, the whole position is
                        // being closed, so the ratio is 1. Otherwise
                        // Position.Quantity is read as what remains after the close, so the closed
                        // share is close / (close + remaining). Example: closing 2 of an original
                        // 8 leaves 6, giving 2 / (2 + 6) = 0.25 of the follower position.
                        double closeRatio = Math.Abs(closePositionRequestParameters.Position.Quantity) < double.Epsilon ? 1.0 : closePositionRequestParameters.CloseQuantity / (closePositionRequestParameters.CloseQuantity + closePositionRequestParameters.Position.Quantity);
                        // The follower closes the same share of its own position, rounded to the
                        // lot step. Example: a ratio of 0.25 on a follower position of 12 closes
                        // 3.
                        quantity = CoreMath.RoundToIncrement(position.Quantity * closeRatio, symbol.LotStep);
                        this.Logger.DebugLog(dependency.ToString(), $"{bd.쓴쓕()}{closePositionRequestParameters.CloseQuantity}{bd.쓴쒞()}{closePositionRequestParameters.Position.Quantity}{bd.쓴쓋()}{quantity}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쓴쒘());
                    }
                    // In non-multiplier mode the close quantity is the maximum quantity computed
                    // earlier. No order link is recorded for a close.
                    ClosePositionRequestParameters closeRequest = new ClosePositionRequestParameters
                    {
                        Position = position,
                        CloseQuantity = Math.Abs(quantity)
                    };
                    closeRequest.SendingSource = this.GetSendingSource();
                    // Connection.Limitation, when present, throttles by request type before the
                    // request is sent. When it is null, there is no wait.
                    position.Symbol.Connection.Limitation?.Wait(closeRequest.Type, closeRequest.CancellationToken);
                    this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쒵()}{closeRequest}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쓴쒘());
                    // Waits up to 5 seconds for the close. A failed status throws, and
                    // ExecuteRequiredOperation logs it.
                    TradingOperationResult closeResult = Core.Instance.TryClosePositionSynchronously(closeRequest, TimeSpan.FromSeconds(5.0));
                    if (closeResult.Status != TradingOperationResultStatus.Success)
                    {
                        throw new InvalidOperationException(closeResult.Message);
                    }
                    return;
                }
            }
            // The absolute quantity is used because the side comes from the copied parent history,
            // not from the sign of the quantity.
            PlaceOrderRequestParameters placeRequest = this.CreatePlaceOrderRequest(orderHistory, dependency, symbol, Math.Abs(quantity), forceToAggressiveZone);
            dependency.Connection.Limitation?.Wait(placeRequest.Type, placeRequest.CancellationToken);
            this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쓢()}{placeRequest}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쓴쒘());
            IOrder placedOrder;
            TradingOperationResult result = Core.Instance.TryPlaceOrderSynchronously(placeRequest, TimeSpan.FromSeconds(5.0), out placedOrder);
            if (result.Status != TradingOperationResultStatus.Success)
            {
                throw new LocalCopyTradingException(result.Message, placeRequest);
            }
            this.Logger.DebugLog(dependency.ToString(), bd.쒇쓀() + (placedOrder?.ToString() ?? bd.쒇쓴()), bd.쓴쒘());
            // The id reported in the result wins. The returned order's Id is used only when the
            // result carries none.
            string placedOrderId = result.OrderId;
            if (string.IsNullOrEmpty(placedOrderId) && placedOrder != null)
            {
                placedOrderId = placedOrder.Id;
            }
            this.Logger.DebugLog(dependency.ToString(), $"{bd.쓀쓓()}{orderHistory.Id}{bd.쓀쓔()}{placedOrderId}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쓴쒘());
            // The link gives TryFindLinkedOrder its direct lookup and gives OnOrderHistoryAdded
            // the reverse lookup for unlinking finished follower orders.
            dependency.LinkedOrders.Link(orderHistory.Id, placedOrderId);
            this.Logger.LogTrading(dependency.Connection?.Name, $"{DependencyContext.FormatRequestType(placeRequest)}{bd.쒇쒇()}{orderHistory.Symbol.Connection.Name}{bd.쒨()}{OrderRequestHelper.Format(placeRequest)}{bd.쓱()}", bd.쓴쒘());
            // Parent orders that belong to a group also register that group with the follower's
            // OrdersLinker.
            if (!string.IsNullOrEmpty(orderHistory.GroupId))
            {
                this.LinkOrders(orderHistory, dependency);
            }
        }

        /// <summary>
        /// Brings the follower's linked order in line with a changed parent order. It cancels when
        /// the target falls to zero or below. When no linked order exists, it places a new one,
        /// unless there is nothing positive to add outside aggressive mode.
        /// </summary>
        private void ModifyOrder(OrderHistory orderHistory, DependencyContext dependency, PortfolioActionInfo actionInfo, bool forceToAggressiveZone)
        {
            Symbol symbol;
            if (!dependency.TryFindSymbol(orderHistory.Symbol, out symbol, bd.쒇쑻()))
            {
                throw new Exception(bd.쓴쑿() + orderHistory.Symbol.Name);
            }
            double quantity;
            if (dependency.QuantityMode == LocalCopyTradingQuantityMode.Multiplier)
            {
                quantity = this.CalculateQuantity(orderHistory, dependency, actionInfo, bd.쒇쑻());
            }
            else
            {
                quantity = OrderRequestHelper.CalculateMaximumQuantity(new PlaceOrderRequestParameters(orderHistory), symbol, dependency.Account);
            }
            this.Logger.DebugLog(dependency.ToString(), $"{bd.쓴쒠()}{symbol.FormatQuantity(quantity, true, false)}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쒇쑻());
            IOrder linkedOrder;
            if (this.TryFindLinkedOrder(dependency, orderHistory.Id, out linkedOrder))
            {
                // In multiplier mode the computed quantity is a delta added to the follower
                // order's current size; other modes use it as the new size. Example: linked order
                // 3 plus delta 2 gives 5.
                double targetQuantity = (dependency.QuantityMode == LocalCopyTradingQuantityMode.Multiplier) ? (linkedOrder.TotalQuantity + quantity) : quantity;
                if (forceToAggressiveZone)
                {
                    targetQuantity = Math.Abs(this.CalculateAggressiveQuantity(orderHistory, dependency, actionInfo, bd.쒇쑻()));
                }
                this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쒁()}{symbol.FormatQuantity(targetQuantity, true, false)}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쒇쑻());
                // A target at or below zero means the follower should hold no order, so the linked
                // order is cancelled.
                if (targetQuantity <= 0.0)
                {
                    this.CancelOrder(orderHistory, dependency);
                    return;
                }
                ModifyOrderRequestParameters modifyRequest = this.CreateModifyOrderRequest(orderHistory, dependency, linkedOrder, targetQuantity, forceToAggressiveZone);
                dependency.Connection.Limitation?.Wait(modifyRequest.Type, modifyRequest.CancellationToken);
                this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쓺()}{modifyRequest}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쒇쑻());
                IOrder modifiedOrder;
                // Waits up to 5 seconds. The order id in the result may differ from
                // linkedOrder.Id, so the link is rebuilt below.
                TradingOperationResult result = Core.Instance.TryModifyOrderSynchronously(modifyRequest, TimeSpan.FromSeconds(5.0), out modifiedOrder);
                if (result.Status != TradingOperationResultStatus.Success)
                {
                    throw new InvalidOperationException(result.Message);
                }
                string modifiedOrderId = result.OrderId;
                if (string.IsNullOrEmpty(modifiedOrderId) && modifiedOrder != null)
                {
                    modifiedOrderId = modifiedOrder.Id;
                }
                // The old link is replaced with the id the modify reported. When either id is
                // empty, the existing link is kept.
                if (!string.IsNullOrEmpty(orderHistory.Id) && !string.IsNullOrEmpty(modifiedOrderId))
                {
                    this.Logger.DebugLog(dependency.ToString(), bd.쓴쓗() + orderHistory.Id + bd.쓀쓔() + linkedOrder.Id, bd.쒇쑻());
                    dependency.LinkedOrders.Unlink(orderHistory.Id, linkedOrder.Id, true);
                    this.Logger.DebugLog(dependency.ToString(), bd.쓀쓓() + orderHistory.Id + bd.쓀쓔() + modifiedOrderId, bd.쒇쑻());
                    dependency.LinkedOrders.Link(orderHistory.Id, modifiedOrderId);
                }
                this.Logger.LogTrading(dependency.Connection?.Name, $"{DependencyContext.FormatRequestType(modifyRequest)}{bd.쒇쓠()}{orderHistory.Symbol.Connection.Name}{bd.쒨()}{OrderRequestHelper.Format(modifyRequest)}{bd.쓱()}", bd.쒇쑻());
                return;
            }
            // Without a linked order the parent change becomes a new placement. A non-positive
            // delta outside aggressive mode has nothing to place.
            if (!forceToAggressiveZone && quantity <= 0.0)
            {
                return;
            }
            this.PlaceOrder(orderHistory, dependency, actionInfo, forceToAggressiveZone);
        }

        /// <summary>
        /// Cancels the follower order linked to a cancelled parent order. If the parent's cancel
        /// came from a cancel-all request, it runs the matching follower-wide cancel once per
        /// request and follower instead of an individual cancel.
        /// </summary>
        private void CancelOrder(OrderHistory orderHistory, DependencyContext dependency)
        {
            IOrder linkedOrder;
            // A parent order that was never copied, or whose follower order is no longer known,
            // needs no cancel.
            if (!this.TryFindLinkedOrder(dependency, orderHistory.Id, out linkedOrder))
            {
                this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쒤()}{orderHistory}{bd.쓱()}", bd.쒇쓖());
                return;
            }
            this.Logger.DebugLog(dependency.ToString(), bd.쓴쓗() + orderHistory.Id + bd.쓀쓔() + linkedOrder.Id, bd.쒇쓖());
            // The link is dropped before any request is sent, so later histories for this parent
            // order no longer find the follower order.
            dependency.LinkedOrders.Unlink(orderHistory.Id, linkedOrder.Id, true);
            RequestParameters requestParameters;
            if (this._transactionController.TryGetTargetRequest(orderHistory, out requestParameters))
            {
                this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쓯()}{requestParameters}{bd.쒨()}{orderHistory.Id}{bd.쓱()}", bd.쒇쓖());
                // One cancel-all request on the master produces one cancelled history per order.
                // The request id is recorded per follower so each follower-wide cancel runs only
                // once for that request.
                bool isHandled;
                lock (this._handledCancelAllRequests)
                {
                    isHandled = this._handledCancelAllRequests.Contains((requestParameters.RequestId, dependency));
                }
                if (isHandled)
                {
                    this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쒉()}{requestParameters}{bd.쒨()}{orderHistory.Id}{bd.쓱()}", bd.쒇쓖());
                    return;
                }
                // When the request was a cancel-all, the follower-wide cancel replaces the
                // individual cancel below. Other request types fall through to it.
                if (TryCancelKnownOrders())
                {
                    lock (this._handledCancelAllRequests)
                    {
                        this._handledCancelAllRequests.Add((requestParameters.RequestId, dependency));
                    }
                    return;
                }
            }
            // Individual cancel of the linked order. It waits up to 5 seconds and throws on a
            // failed status.
            CancelOrderRequestParameters cancelRequest = new CancelOrderRequestParameters
            {
                Order = linkedOrder
            };
            cancelRequest.SendingSource = this.GetSendingSource();
            dependency.Connection.Limitation?.Wait(cancelRequest.Type, cancelRequest.CancellationToken);
            this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쒊()}{cancelRequest}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쒇쓖());
            TradingOperationResult result = Core.Instance.TryCancelOrderSynchronously(cancelRequest, TimeSpan.FromSeconds(5.0));
            if (result.Status != TradingOperationResultStatus.Success)
            {
                throw new InvalidOperationException(result.Message);
            }
            this.Logger.LogTrading(dependency.Connection?.Name, $"{DependencyContext.FormatRequestType(cancelRequest)}{bd.쒇쓠()}{orderHistory.Symbol.Connection.Name}{bd.쒨()}{LocalCopyTradingPanel.Misc.Extensions.OrderExtensions.Format(linkedOrder)}{bd.쓱()}", bd.쒇쓖());

            // Local function that captures requestParameters and dependency. It returns true only
            // for the three cancel-all request kinds, each handed to its CancelKnownOrders
            // overload.
            bool TryCancelKnownOrders()
            {
                if (requestParameters is CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnSymbolRequest onSymbolRequest)
                {
                    this.CancelKnownOrders(dependency, onSymbolRequest);
                    return true;
                }
                if (requestParameters is CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnAccountRequest onAccountRequest)
                {
                    this.CancelKnownOrders(dependency, onAccountRequest);
                    return true;
                }
                if (requestParameters is CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnSymbolAndAccountRequest onSymbolAndAccountRequest)
                {
                    this.CancelKnownOrders(dependency, onSymbolAndAccountRequest);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Registers the parent order's group id with the follower's OrdersLinker. Orders without a
        /// group id are ignored.
        /// </summary>
        private void LinkOrders(OrderHistory orderHistory, DependencyContext dependency)
        {
            if (string.IsNullOrEmpty(orderHistory.GroupId))
            {
                return;
            }
            this.GetOrdersLinker(dependency, bd.쒇쓏()).RegisterGroup(orderHistory.GroupId);
        }

        /// <summary>
        /// For a filled parent order, turns each active follower's linked order into a market order
        /// for whatever is still unfilled. It blocks until every dependency has been handled.
        /// </summary>
        private void ForceExecuteLinkedOrders(string orderId)
        {
            TradingPlatform.BusinessLayer.TaskExtensions.GetResultWithoutContextCapturing(Parallel.ForEachAsync(this.ParentContext.ActiveDependencies, this.ParallelOptions, (dependency, cancellationToken) =>
            {
                this.ForceExecuteLinkedOrder(orderId, dependency);
                return ValueTask.CompletedTask;
            }));
        }

        /// <summary>
        /// Cancels the follower's linked order and then places a market order for its remaining
        /// quantity. Each failure is logged and stops the process for that follower only.
        /// </summary>
        private void ForceExecuteLinkedOrder(string orderId, DependencyContext dependency)
        {
            IOrder linkedOrder;
            if (!this.TryFindLinkedOrder(dependency, orderId, out linkedOrder))
            {
                this.Logger.DebugLog(dependency.Connection?.Name, bd.쒇쒹() + orderId + bd.쓱(), bd.쒇쒜());
                return;
            }
            this.Logger.LogTrading(dependency.Connection?.Name, bd.쒇쒌(), bd.쒇쒜());
            TradingOperationResult cancelResult = Core.Instance.CancelOrder(linkedOrder, this.GetSendingSource());
            if (cancelResult.Status != TradingOperationResultStatus.Success)
            {
                this.Logger.LogError(dependency.Connection?.Name, bd.쒇쒿() + cancelResult.Message, null, bd.쒇쒜());
                return;
            }
            // Nothing remaining means the follower order is already fully filled, so no market
            // order is sent.
            if (linkedOrder.RemainingQuantity <= 0.0)
            {
                this.Logger.LogError(dependency.Connection?.Name, bd.쒇쓮() + linkedOrder.Symbol.FormatQuantity(linkedOrder.RemainingQuantity, true, false), null, bd.쒇쒜());
                return;
            }
            // The first allowed order type with market behavior is used. A symbol without one is
            // logged and skipped.
            OrderType marketOrderType = linkedOrder.Symbol.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault(orderType => orderType.Behavior == OrderTypeBehavior.Market);
            if (marketOrderType == null)
            {
                this.Logger.LogError(dependency.Connection?.Name, bd.쒇쑾(), null, bd.쒇쒜());
                return;
            }
            // Copies the linked order's parameters, then switches them to the market type and the
            // remaining quantity.
            PlaceOrderRequestParameters placeRequest = new PlaceOrderRequestParameters(linkedOrder)
            {
                OrderTypeId = marketOrderType.Id,
                Quantity = linkedOrder.RemainingQuantity
            };
            placeRequest.SendingSource = this.GetSendingSource();
            // The additional settings are rebuilt from the market type's own settings list, with
            // values taken from the copied parameters, so the settings sent match the new order
            // type.
            IList<SettingItem> orderSettings = marketOrderType.GetOrderSettings(placeRequest, new FormatSettings
            {
                DisplayQuantityInLots = true
            });
            orderSettings.UpdateValues(placeRequest.AdditionalParameters, false, Array.Empty<string>());
            placeRequest.AdditionalParameters = orderSettings;
            // The market order is placed without a synchronous wait, and no link is recorded for
            // it.
            TradingOperationResult placeResult = Core.Instance.PlaceOrder(placeRequest);
            if (placeResult.Status != TradingOperationResultStatus.Success)
            {
                this.Logger.LogError(dependency.Connection?.Name, bd.쒇쓎() + placeResult.Message, null, bd.쒇쒜());
                return;
            }
            this.Logger.LogTrading(dependency.Connection?.Name, bd.쒇쓤(), bd.쒇쒜());
        }

        /// <summary>
        /// Handles an order history from any connection. Parent histories feed the parent
        /// portfolio, may schedule force execution and queue the copy operation. Follower histories
        /// update that follower's portfolio and unlink finished orders.
        /// </summary>
        private void OnOrderHistoryAdded(OrderHistory orderHistory)
        {
            if (!this.ParentContext.IsActive)
            {
                return;
            }
            if (this.ParentContext.IsRelatedTradingObject(orderHistory))
            {
                this.Logger.DebugLog(this.ParentContext.ToString(), bd.쒇쒮() + orderHistory, bd.쒇쒏());
                this._portfolio.RegisterOrderHistory(orderHistory);
                // Every filled parent history is scheduled for force execution, whatever operation
                // it requires. After the configured delay the continuation pushes the work onto
                // _orderProcessor, not ActionProcessor.
                if (this.ParentContext.Settings.ForceExecutingEnabled && orderHistory.Status == OrderStatus.Filled)
                {
                    Task.Delay(this.ParentContext.Settings.ForceExecutingDelayMs).ContinueWith(task =>
                    {
                        this._orderProcessor.Push(() => this.ForceExecuteLinkedOrders(orderHistory.Id));
                    });
                }
                RequiredOperation requiredOperation = this._orderHistoryController.GetRequiredOperation(orderHistory);
                this.Logger.DebugLog(this.ParentContext.ToString(), bd.쒇쒥() + requiredOperation, bd.쒇쒏());
                // Histories that need no operation still reach the parent portfolio above before
                // the method returns.
                if (requiredOperation == RequiredOperation.None)
                {
                    return;
                }
                this.Logger.DebugLog(this.ParentContext.ToString(), bd.쒇쒀() + this.ActionProcessor.State + bd.쒇쒍() + this.ActionProcessor.QueueDepth, bd.쒇쒏());
                // The parent item snapshot and group operation are taken now, before queuing, so
                // the action uses the state from when this history arrived.
                TrackedPortfolioItem parentPortfolioItem = this._portfolio.GetItem(orderHistory.Symbol).Clone() as TrackedPortfolioItem;
                GroupTradingOperation groupTradingOperation = this.GetGroupTradingOperation(orderHistory);
                this.ActionProcessor.Push(() =>
                {
                    this.ProcessRequiredOperation(requiredOperation, orderHistory, parentPortfolioItem, groupTradingOperation);
                });
                return;
            }
            // Only reached for histories that are not the parent's own. Every active dependency
            // that claims the history updates its own portfolio.
            foreach (DependencyContext dependency in this.ParentContext.ActiveDependencies)
            {
                if (dependency.IsRelatedTradingObject(orderHistory))
                {
                    this.Logger.DebugLog(dependency.ToString(), bd.쒇쒮() + orderHistory, bd.쒇쒏());
                    this.GetPortfolio(dependency, bd.쒇쒏())?.RegisterOrderHistory(orderHistory);
                    // Filled, Cancelled and Refused end a follower order. The reverse lookup finds
                    // the parent id, so the pair can be unlinked.
                    if (orderHistory.Status == OrderStatus.Filled || orderHistory.Status == OrderStatus.Cancelled || orderHistory.Status == OrderStatus.Refused)
                    {
                        string parentOrderId;
                        if (dependency.LinkedOrders.TryGetReverse(orderHistory.Id, out parentOrderId))
                        {
                            this.Logger.DebugLog(this.ParentContext.ToString(), bd.쓴쓗() + parentOrderId + bd.쓀쓔() + orderHistory.Id, bd.쒇쒏());
                            dependency.LinkedOrders.Unlink(parentOrderId, orderHistory.Id, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only requests sent on the parent connection while the context is active are recorded.
        /// Requests from other senders or connections are ignored.
        /// </summary>
        private void OnNewRequest(object sender, RequestEventArgs e)
        {
            if (!this.ParentContext.IsActive || !(sender is Connection connection) || connection.Id != this.ParentContext.ConnectionId)
            {
                return;
            }
            this.Logger.DebugLog(this.ParentContext.ToString(), $"{bd.쒇쑽()}{e.RequestParameters}", bd.쒇쓈());
            this._transactionController.RegisterRequest(e.RequestParameters);
        }

        /// <summary>
        /// Each counter is post-incremented, so cleanup runs on the tick where the counter already
        /// holds 60 and then resets it to 0. Example: counting from 0, cleanup happens on every
        /// 61st tick.
        /// </summary>
        protected override void OnTimerTick(object state)
        {
            base.OnTimerTick(state);
            if (this._orderHistoryCleanerCount++ >= 60)
            {
                this.Logger.DebugLog(this.ParentContext.ToString(), bd.쒇쓛(), bd.쒇쓸());
                this._orderHistoryController.Cleanup();
                this._orderHistoryCleanerCount = 0;
            }
            if (this._transactionCleanerCount++ >= 60)
            {
                this.Logger.DebugLog(this.ParentContext.ToString(), bd.쒇쒄(), bd.쒇쓸());
                this._transactionController.Cleanup();
                this._transactionCleanerCount = 0;
            }
            // SynchronizeLinkers runs on the thread pool. OnStateManageCompleted clears the field
            // afterwards, so a new run starts only after the previous one ends.
            if (this._stateManageTask == null)
            {
                this._stateManageTask = Task.Run(new Action(this.SynchronizeLinkers)).ContinueWith(new Func<Task, Task>(this.OnStateManageCompleted));
            }
        }

        /// <summary>
        /// Returns the parent group operation when the request behind the order is a sub-operation
        /// that has one. Otherwise it returns null, and then no dependency is excluded in
        /// ProcessRequiredOperation.
        /// </summary>
        private GroupTradingOperation GetGroupTradingOperation(IOrder order)
        {
            RequestParameters requestParameters;
            if (!this._transactionController.TryGetTargetRequest(order, out requestParameters))
            {
                return null;
            }
            this.Logger.DebugLog(this.ParentContext.ToString(), $"{bd.쒇쒓()}{requestParameters}{bd.쒇쒦()}{order}", bd.쒇쓧());
            if (!(requestParameters is ISubTradingOperation subTradingOperation) || subTradingOperation.ParentOperation == null)
            {
                return null;
            }
            this.Logger.DebugLog(this.ParentContext.ToString(), $"{bd.쒇쓗()}{subTradingOperation.ParentOperation}{bd.쒇쒦()}{order}", bd.쒇쓧());
            return subTradingOperation.ParentOperation;
        }

        /// <summary>
        /// Returns the follower's OrdersLinker, creating its state on first use. A null result is
        /// logged with the caller's name.
        /// </summary>
        private OrdersLinker GetOrdersLinker(DependencyContext dependency, [CallerMemberName] string callerName = null)
        {
            OrdersLinker result = this.GetDependencyState(dependency, callerName)?.OrdersLinker;
            if (result == null)
            {
                this.Logger.DebugLog(dependency.ToString(), bd.쒇쒷(), callerName);
            }
            return result;
        }

        /// <summary>
        /// Returns the follower's PortfolioTracker, creating its state on first use. A null result
        /// is logged with the caller's name.
        /// </summary>
        private PortfolioTracker GetPortfolio(DependencyContext dependency, [CallerMemberName] string callerName = null)
        {
            PortfolioTracker result = this.GetDependencyState(dependency, callerName)?.Portfolio;
            if (result == null)
            {
                this.Logger.DebugLog(dependency.ToString(), bd.쒇쓝(), callerName);
            }
            return result;
        }

        /// <summary>
        /// Creates a follower's state under the lock on first request. That also creates its linker
        /// and subscribes its portfolio with the IncludeExistingPositionsEnabled setting.
        /// </summary>
        private DependencyState GetDependencyState(DependencyContext dependency, [CallerMemberName] string callerName = null)
        {
            DependencyState result;
            lock (this._dependencyStatesLock)
            {
                if (!this._dependencyStates.TryGetValue(dependency, out result))
                {
                    this._dependencyStates.Add(dependency, result = new DependencyState(dependency));
                }
            }
            if (result == null)
            {
                this.Logger.DebugLog(dependency.ToString(), bd.쒇쒙(), callerName);
            }
            return result;
        }

        /// <summary>
        /// Resolves the parent order id through the direct link, then looks the order up on the
        /// follower's connection. Returns false when there is no link or the order is no longer
        /// known.
        /// </summary>
        private bool TryFindLinkedOrder(DependencyContext dependency, string parentOrderId, out IOrder linkedOrder)
        {
            linkedOrder = null;
            string linkedOrderId;
            if (!dependency.LinkedOrders.TryGetDirect(parentOrderId, out linkedOrderId))
            {
                return false;
            }
            linkedOrder = Core.Instance.GetOrderById(linkedOrderId, dependency.ConnectionId);
            return linkedOrder != null;
        }

        /// <summary>
        /// When the request's order type id doesn't resolve on the target symbol, it switches to
        /// the first allowed type there with the same behavior and usage. It throws when no such
        /// type exists or the chosen id still resolves to nothing.
        /// </summary>
        private void EnsureOrderType(OrderRequestParameters request, OrderType orderType, Symbol symbol)
        {
            if (request.OrderType == null)
            {
                OrderType matchingOrderType = symbol.GetAlowedOrderTypes(orderType.Usage).FirstOrDefault(allowedType => allowedType.Behavior == orderType.Behavior);
                if (matchingOrderType == null)
                {
                    throw new Exception(bd.쒇쓍() + orderType.Id);
                }
                request.OrderTypeId = matchingOrderType.Id;
            }
            if (request.OrderType == null)
            {
                throw new Exception(bd.쒇쓍() + orderType.Id);
            }
        }

        /// <summary>
        /// Market parent orders are sized from positions and other orders from the matching order
        /// quantities. The result is capped by the parent's total quantity times the multiplier,
        /// floored to the lot step. Example: total 3, multiplier 2, lot step 1 gives a cap of 6, so
        /// a computed 8 becomes 6, while negative values pass unchanged.
        /// </summary>
        private double CalculateQuantity(OrderHistory orderHistory, DependencyContext dependency, PortfolioActionInfo actionInfo, [CallerMemberName] string callerName = null)
        {
            double quantity = (orderHistory.OrderType.Behavior == OrderTypeBehavior.Market) ? this.CalculateAggressiveQuantity(orderHistory, dependency, actionInfo, bd.쒇쓞()) : this.CalculatePassiveQuantity(orderHistory, dependency, actionInfo, bd.쒇쓞());
            this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쓐()}{orderHistory.Symbol.FormatQuantity(quantity, true, false)}{bd.쒨()}{orderHistory}{bd.쓱()}", bd.쒇쓞());
            return Math.Min(quantity, CoreMath.FloorToIncrement(orderHistory.TotalQuantity * dependency.QuantityMultiplier, orderHistory.Symbol.LotStep));
        }

        /// <summary>
        /// Returns the parent position times the multiplier, floored to MinLot, minus the follower
        /// position. Example: parent 5, multiplier 0.5, MinLot 1 gives floor(2.5) = 2; a follower
        /// holding 1 needs 1 more. Without a follower item the result is 0.
        /// </summary>
        private double CalculateAggressiveQuantity(OrderHistory orderHistory, DependencyContext dependency, PortfolioActionInfo actionInfo, [CallerMemberName] string callerName = null)
        {
            TrackedPortfolioItem parentPortfolioItem = actionInfo.ParentPortfolioItem;
            TrackedPortfolioItem dependencyPortfolioItem = actionInfo.DependencyPortfolioItem;
            Symbol symbol = orderHistory.Symbol;
            if (dependencyPortfolioItem == null)
            {
                return 0.0;
            }
            double dependencyQuantity = dependencyPortfolioItem.PositionQuantity;
            double parentQuantity = parentPortfolioItem.PositionQuantity;
            this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쓄()}{symbol.FormatQuantity(parentQuantity, true, false)}{bd.쒇쒲()}{symbol.FormatQuantity(dependencyQuantity, true, false)}{bd.쒨()}{orderHistory}{bd.쓱()}", callerName);
            return CoreMath.FloorToIncrement(parentQuantity * dependency.QuantityMultiplier, symbol.MinLot) - dependencyQuantity;
        }

        /// <summary>
        /// Same target-minus-current formula as the aggressive case, but both sides use the
        /// quantity each item reports for the history's order-type behavior and side instead of the
        /// position.
        /// </summary>
        private double CalculatePassiveQuantity(OrderHistory orderHistory, DependencyContext dependency, PortfolioActionInfo actionInfo, [CallerMemberName] string callerName = null)
        {
            TrackedPortfolioItem parentPortfolioItem = actionInfo.ParentPortfolioItem;
            TrackedPortfolioItem dependencyPortfolioItem = actionInfo.DependencyPortfolioItem;
            Symbol symbol = orderHistory.Symbol;
            if (dependencyPortfolioItem == null)
            {
                return 0.0;
            }
            double dependencyQuantity = dependencyPortfolioItem.GetQuantity(orderHistory.OrderType.Behavior, orderHistory.Side);
            double parentQuantity = parentPortfolioItem.GetQuantity(orderHistory.OrderType.Behavior, orderHistory.Side);
            this.Logger.DebugLog(dependency.ToString(), $"{bd.쒇쒟()}{symbol.FormatQuantity(parentQuantity, true, false)}{bd.쒇쒫()}{symbol.FormatQuantity(dependencyQuantity, true, false)}{bd.쒨()}{orderHistory}{bd.쓱()}", callerName);
            return CoreMath.FloorToIncrement(parentQuantity * dependency.QuantityMultiplier, symbol.MinLot) - dependencyQuantity;
        }

        /// <summary>
        /// Builds the follower's place request from the parent history, retargeted to the
        /// follower's symbol and account, with a validated order type and without stop-loss or
        /// take-profit items. Parameters from the parent's own request are applied, and a position
        /// id is attached when the parent order referred to one.
        /// </summary>
        private PlaceOrderRequestParameters CreatePlaceOrderRequest(OrderHistory orderHistory, DependencyContext dependency, Symbol symbol, double quantity, bool forceToAggressiveZone)
        {
            PlaceOrderRequestParameters placeRequest = new PlaceOrderRequestParameters(orderHistory)
            {
                Symbol = symbol,
                Account = dependency.Account,
                OrderTypeId = orderHistory.OrderTypeId,
                Quantity = quantity
            };
            placeRequest.SendingSource = this.GetSendingSource();
            // A parent order that has already filled is copied as a market order, so the follower
            // fills too. If the symbol offers no market type, the parent's type is kept.
            if (orderHistory.Status == OrderStatus.Filled)
            {
                OrderType marketOrderType = symbol.GetAlowedOrderTypes(OrderTypeUsage.Order).FirstOrDefault(orderType => orderType.Behavior == OrderTypeBehavior.Market);
                if (marketOrderType != null)
                {
                    placeRequest.OrderTypeId = marketOrderType.Id;
                }
            }
            this.EnsureOrderType(placeRequest, orderHistory.OrderType, symbol);
            placeRequest.StopLossItems?.Clear();
            placeRequest.TakeProfitItems?.Clear();
            RequestParameters requestParameters;
            if (this._transactionController.TryGetTargetRequest(orderHistory, out requestParameters))
            {
                if (requestParameters is OrderRequestParameters sourceRequest)
                {
                    base.UpdateOrderParameters(sourceRequest, placeRequest);
                    // In aggressive mode a non-market copy takes the execution price from the
                    // parent's source request.
                    if (forceToAggressiveZone && placeRequest.OrderType.Behavior != OrderTypeBehavior.Market)
                    {
                        OrderRequestParametersExtensions.SetExecutionPrice(placeRequest, OrderRequestParametersExtensions.GetExecutionPrice(sourceRequest));
                    }
                }
            }
            // For a parent order tied to a position, it picks a follower position on the same
            // symbol and account with the side opposite the order. The id becomes null when none
            // exists.
            if (!string.IsNullOrEmpty(orderHistory.PositionId))
            {
                Position position = dependency.Connection.BusinessObjects.Positions.FirstOrDefault(candidate => candidate.Symbol.IsSameAs(symbol) && candidate.Account.Equals(dependency.Account) && !(candidate.Side == orderHistory.Side));
                placeRequest.PositionId = position?.Id;
            }
            CopyTradingControllerBase.ArrangeRequestParameters(placeRequest);
            return placeRequest;
        }

        /// <summary>
        /// Builds the modify request from the follower's linked order: its id, symbol, position,
        /// group and order type, with the new target quantity. In aggressive mode the price is the
        /// parent history's execution price rather than the source request's.
        /// </summary>
        private ModifyOrderRequestParameters CreateModifyOrderRequest(OrderHistory orderHistory, DependencyContext dependency, IOrder linkedOrder, double quantity, bool forceToAggressiveZone)
        {
            ModifyOrderRequestParameters modifyRequest = new ModifyOrderRequestParameters(orderHistory)
            {
                OrderId = linkedOrder.Id,
                Symbol = linkedOrder.Symbol,
                Account = dependency.Account,
                PositionId = linkedOrder.PositionId,
                GroupId = linkedOrder.GroupId,
                Quantity = quantity,
                OrderTypeId = linkedOrder.OrderTypeId
            };
            modifyRequest.SendingSource = this.GetSendingSource();
            this.EnsureOrderType(modifyRequest, orderHistory.OrderType, linkedOrder.Symbol);
            modifyRequest.StopLossItems?.Clear();
            modifyRequest.TakeProfitItems?.Clear();
            RequestParameters requestParameters;
            if (this._transactionController.TryGetTargetRequest(orderHistory, out requestParameters))
            {
                if (requestParameters is OrderRequestParameters sourceRequest)
                {
                    base.UpdateOrderParameters(sourceRequest, modifyRequest);
                    if (forceToAggressiveZone)
                    {
                        OrderRequestParametersExtensions.SetExecutionPrice(modifyRequest, TradingPlatform.BusinessLayer.OrderExtensions.GetExecutionPrice(orderHistory));
                    }
                }
            }
            CopyTradingControllerBase.ArrangeRequestParameters(modifyRequest);
            return modifyRequest;
        }

        /// <summary>
        /// Copies the linkers out under the lock, so each Synchronize call runs without holding
        /// _dependencyStatesLock.
        /// </summary>
        private void SynchronizeLinkers()
        {
            OrdersLinker[] linkers;
            lock (this._dependencyStatesLock)
            {
                linkers = (from state in this._dependencyStates.Values
                           select state.OrdersLinker).ToArray();
            }
            this.Logger.DebugLog(this.ParentContext.ToString(), $"{bd.쒇쓳()}{linkers.Length}", bd.쒇쓸());
            foreach (OrdersLinker linker in linkers)
            {
                linker.Synchronize();
            }
        }

        /// <summary>
        /// Clears _stateManageTask so the next OnTimerTick can start another synchronization run.
        /// </summary>
        private Task OnStateManageCompleted(Task task)
        {
            this._stateManageTask = null;
            return null;
        }

        /// <summary>
        /// One follower's order linker and portfolio tracker, created together and disposed
        /// together. The constructor subscribes the portfolio right away.
        /// </summary>
        private class DependencyState : IDisposable
        {
            private readonly OrdersLinker _ordersLinker;
            private readonly PortfolioTracker _portfolio;

            public OrdersLinker OrdersLinker
            {
                get
                {
                    return this._ordersLinker;
                }
            }

            public PortfolioTracker Portfolio
            {
                get
                {
                    return this._portfolio;
                }
            }

            public DependencyState(CopyTradingContext context)
            {
                this._ordersLinker = new OrdersLinker(context);
                this._portfolio = new PortfolioTracker(context);
                this.Portfolio.InitUpdates(context.ParentContext.Settings.IncludeExistingPositionsEnabled);
            }

            public void Dispose()
            {
                this.OrdersLinker?.Dispose();
                this.Portfolio?.Dispose();
            }
        }

        /// <summary>
        /// Init-only pair of portfolio snapshots, parent and follower, handed from
        /// ProcessRequiredOperation to the quantity calculations for one follower.
        /// </summary>
        private class PortfolioActionInfo
        {
            private readonly TrackedPortfolioItem _parentPortfolioItem;
            private readonly TrackedPortfolioItem _dependencyPortfolioItem;

            public TrackedPortfolioItem ParentPortfolioItem
            {
                get
                {
                    return this._parentPortfolioItem;
                }
                init
                {
                    this._parentPortfolioItem = value;
                }
            }

            public TrackedPortfolioItem DependencyPortfolioItem
            {
                get
                {
                    return this._dependencyPortfolioItem;
                }
                init
                {
                    this._dependencyPortfolioItem = value;
                }
            }
        }
    }
}
