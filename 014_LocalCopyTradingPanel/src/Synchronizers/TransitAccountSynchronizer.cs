/*
 * Copies trading requests made on a transit account to the account of each active follower
 * dependency, and can also reconcile those accounts in bulk. Requests announced by the parent
 * connection pass the CanProcess filter and are registered in an operations buffer. When they
 * complete, they are queued to ActionsProcessor and fanned out in parallel to per-dependency
 * handlers. Each handler clones the request, retargets it to the follower account, symbol and
 * order, rescales quantities and SL/TP, and sends it through Core. Each dependency gets a lazily
 * created DependencySynchronizer, kept in a lock-guarded map, which stores transit-to-follower
 * order links and computes quantities. Core order events update order states and can schedule a
 * debounced full Synchronize run; Initialize subscribes to those events and Dispose unsubscribes.
 */
using LocalCopyTradingPanel.BusinessLayer;
using LocalCopyTradingPanel.BusinessLayer.Logging;
using LocalCopyTradingPanel.BusinessLayer.Synchronization;
using LocalCopyTradingPanel.Misc;
using LocalCopyTradingPanel.Misc.Extensions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.PresentationLayer.Plugins;

namespace LocalCopyTradingPanel.Synchronizers
{
    /// <summary>
    /// Синхронизация транзитного аккаунта с аккаунтами получателями.
    /// </summary>
    class TransitAccountSynchronizer : SynchronizerBase
    {
        /// <summary>
        /// Токен отмены операции.
        /// </summary>
        CancellationTokenSource ? _postSynchronizationCancellation;

        /// <summary>
        /// Блокировщик.
        /// </summary>
        readonly object _postSynchronizationLock;

        /// <summary>
        /// Обработчик буферизованных торговых операций.
        /// </summary>
        readonly TradingOperationsBuffer _operationsBuffer;

        /// <summary>
        /// Цены исполнения модифицируемых ордеров по идентификатору запроса.
        /// </summary>
        readonly IDictionary<long, double> _executionPrices;

        /// <summary>
        /// Синхронизаторы.
        /// </summary>
        readonly Dictionary<SynchronizationDependency, DependencySynchronizer> _synchronizers;

        /// <summary>
        /// Блокировщик.
        /// </summary>
        readonly object _synchronizersLock;

        /// <summary>
        /// Соединение.
        /// </summary>
        public override Connection? ParentConnection 
        {
            get => base.ParentConnection;
            set
            {
                // Assigning the same connection again returns early, so the request handlers are
                // never subscribed twice to one connection.
                if (ParentConnection == value)
                    return;

                // The handlers are detached from the old connection before the switch, so its
                // requests stop reaching this synchronizer.
                if (ParentConnection != null)
                {
                    ParentConnection.NewRequest -= OnNewRequest;
                    ParentConnection.NewPerformedRequest -= OnNewPerformedRequest;
                }

                base.ParentConnection = value;

                // Only a non-null new connection is subscribed; assigning null leaves the
                // synchronizer with no request events at all.
                if (ParentConnection != null)
                {
                    ParentConnection.NewRequest += OnNewRequest;
                    ParentConnection.NewPerformedRequest += OnNewPerformedRequest;
                }
            }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="parent">Родительский объект.</param>
        public TransitAccountSynchronizer(TransitAccountModel parent)
            : base(parent)
        {
            // The buffer is shared by two paths: Synchronize brackets a bulk run with
            // TryBeginSynchronization/EndSynchronization, and the request handlers call Register
            // and Release for each request.
            _operationsBuffer = new TradingOperationsBuffer(parent.Logger);
            // A ConcurrentDictionary is used because entries are added in OnNewRequest, read in
            // HandleRequestResult and removed in the queued callback of OnNewPerformedRequest,
            // which may run on different threads.
            _executionPrices = new ConcurrentDictionary<long, double>();
            _postSynchronizationLock = new object();
            // A plain Dictionary is used; every access in this class goes through
            // _synchronizersLock, including the lazy insert in GetSynchronizer.
            _synchronizers = new Dictionary<SynchronizationDependency, DependencySynchronizer>();
            _synchronizersLock = new object();
        }

        /// <summary>
        /// Инициализация синхронизатора.
        /// </summary>
        public override void Initialize()
        {
            // Core order events are subscribed here rather than in the constructor; Dispose
            // removes the same three handlers.
            base.Initialize();

            Core.Instance.OrderAdded += OnOrderAdded;
            Core.Instance.OrderRemoved += OnOrderRemoved;
            Core.Instance.OrdersHistoryAdded += OnOrdersHistoryAdded;
        }

        /// <summary>
        /// Обработка изменения состояния синхронизатора.
        /// </summary>
        public override void OnStateChanged()
        {
            base.OnStateChanged();

            // When the transit account becomes active with post-synchronization enabled, nothing
            // else happens until the user answers; the answer is routed to
            // OnPostSynchronizationConfirmation.
            if (TransitAccount.IsActive)
            {
                if (TransitAccount.Settings.PostSynchronizationEnabled)
                {
                    Application.Instance.Notifications.ShowConfirmation(LocalCopyTradingLanguage.CONFIRMATION_POST_SYNCHRONIZATION, OnPostSynchronizationConfirmation, null);
                    return;
                }
            }
            else
            {
                // On deactivation, each dependency synchronizer created so far is reset under the
                // lock; the instances stay in the map and are reused when the account becomes
                // active again.
                lock (_synchronizersLock)
                    foreach ((SynchronizationDependency _, DependencySynchronizer synchronizer) in _synchronizers)
                        synchronizer.Reset();
            }
        }

        /// <summary>
        /// Очистка ресурсов.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            Core.Instance.OrderAdded -= OnOrderAdded;
            Core.Instance.OrderRemoved -= OnOrderRemoved;
            Core.Instance.OrdersHistoryAdded -= OnOrdersHistoryAdded;
        }

        /// <summary>
        /// Синхронизация транзитного аккаунта с аккаунтами получателями.
        /// </summary>
        /// <param name="force">Вызвать принудительное обновление даже если подтверждение на постсинхронизацию не получено.</param>
        /// <returns><c>false</c>, если синхронизацию не удалось начать.</returns>
        bool Synchronize(bool force = false)
        {
            // A false return means the buffer refused to start a bulk run.
            // SchedulePostSynchronization relies on this to decide whether to retry after another
            // delay.
            if (_operationsBuffer.TryBeginSynchronization() is false)
                return false;

            // The finally block always calls EndSynchronization, even when a dependency throws, so
            // a failed run does not block later runs.
            try
            {
                Logger.LogTrading(ParentConnection?.Name, LocalCopyTradingLanguage.LOG_SYNCHRONIZATION_ENABLED, LocalCopyTradingLanguage.ME);

                // The async ForEach body is synchronous, and GetResultWithoutContextCapturing
                // blocks until every active dependency has been processed within the
                // ParallelismOptions limits.
                Parallel
                    .ForEachAsync
                    (
                        TransitAccount.ActiveDependencies,
                        ParallelismOptions,
                        (e, x) =>
                        {
                            SynchronizeDependency(e, force);
                            return ValueTask.CompletedTask;
                        }
                    )
                    .GetResultWithoutContextCapturing();

                Logger.LogTrading(ParentConnection?.Name, LocalCopyTradingLanguage.LOG_SYNCHRONIZATION_COMPLETE, LocalCopyTradingLanguage.ME);
            }
            catch (Exception err)
            {
                // Errors are logged and swallowed, and the method still returns true. The
                // post-synchronization retry therefore repeats only when the start was refused,
                // not when a run failed.
                Logger.LogError(ParentConnection?.Name, err.GetMessageRecursive(), default, LocalCopyTradingLanguage.ME);
            }
            finally
            {
                _operationsBuffer.EndSynchronization();
            }

            return true;
        }

        /// <summary>
        /// Синхронизировать открытие ордера с зависимостью.
        /// </summary>
        /// <param name="dependency">Зависимость.</param>
        /// <param name="order">Ордер на открытие.</param>
        /// <param name="quantity">Объем позиции (наследуется исключительно виртуальным ордером).</param>
        /// <param name="useOrderQuantity">Если установлено, способ расчета объема наследуется от ордера.</param>
        /// <param name="placedOrderId">Идентификатор отправленного ордера.</param>
        public void SynchronizeVirtualOrder(SynchronizationDependency dependency, IOrder order, double quantity, bool useOrderQuantity, out string? placedOrderId)
        {
            // The transit order id is removed from ExistingOrdersCache. Later modify and cancel
            // requests for this order are then no longer skipped by HandleRequestResult and are
            // copied to followers.
            TransitAccount.ExistingOrdersCache.Remove(order.Id);

            // The request is built from the existing transit order, and only the quantity is
            // overridden with the value passed by the caller.
            PlaceOrderRequestParameters params0 =
                new PlaceOrderRequestParameters(order)
                {
                    Quantity = quantity
                };

            // A success result is created locally from the transit order id, so
            // SynchronizePlaceOrder links that order to the new follower order just as if the
            // placement had come through the connection.
            SynchronizePlaceOrder(dependency, params0, TradingOperationResult.CreateSuccess(params0.RequestId, order.Id), useOrderQuantity, out placedOrderId);
        }

        /// <summary>
        /// Синхронизация транзитного аккаунта с аккаунтами получателями.
        /// </summary>
        /// <param name="dependency">Предустановленная зависимость синхронизации транзитного аккаунта с аккаунтами получателями.</param>
        /// <param name="force">Принудительное обновление.</param>
        void SynchronizeDependency(SynchronizationDependency dependency, bool force = false)
        {
            Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_VIRTUAL_ORDER}{dependency.QuantityMode} : {dependency.QuantityMultiplier}", LocalCopyTradingLanguage.ME);
            // The dependency synchronizer is created on first use; the force flag is passed on
            // unchanged to its Synchronize call.
            GetSynchronizer(dependency, LocalCopyTradingLanguage.ME).Synchronize(dependency, TransitAccount, force);
            Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_VIRTUAL_ORDER}{dependency.QuantityMode} : {dependency.QuantityMultiplier}", LocalCopyTradingLanguage.ME);
        }

        /// <summary>
        /// Передать торговую операцию синхронизатору зависимости.
        /// </summary>
        /// <param name="dependency">Зависимость.</param>
        /// <param name="parameters">Синхронизируемый запрос.</param>
        /// <param name="result">Результат выполнения запроса на транзитном аккаунте.</param>
        /// <param name="executionPrice">Цена исполнения модифицируемого ордера.</param>
        void DispatchRequest(SynchronizationDependency dependency, RequestParameters parameters, object result, double executionPrice)
        {
            // All type dispatch runs inside the dependency synchronizer's Execute callback; only
            // the order-level request types below need the transit result.
            GetSynchronizer(dependency, LocalCopyTradingLanguage.EN_SYNCHRONIZE_REQUEST).Execute(() =>
            {
                // Place, modify and cancel requests are handled only when the result is a
                // TradingOperationResult; any other result falls through to the exception at the
                // end.
                if (parameters is PlaceOrderRequestParameters placeParams)
                {
                    if (result is TradingOperationResult placeResult)
                    {
                        SynchronizePlaceOrder(dependency, placeParams, placeResult, false, out _);
                        return;
                    }
                }
                else if (parameters is ModifyOrderRequestParameters modifyParams)
                {
                    if (result is TradingOperationResult modifyResult)
                    {
                        SynchronizeModifyOrder(dependency, modifyParams, modifyResult, executionPrice);
                        return;
                    }
                }
                else if (parameters is CancelOrderRequestParameters cancelParams)
                {
                    if (result is TradingOperationResult cancelResult)
                    {
                        SynchronizeCancelOrder(dependency, cancelParams, cancelResult);
                        return;
                    }
                }
                else if (parameters is CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnSymbolRequest symbolRequest)
                {
                    SynchronizeCancelAll(dependency, symbolRequest);
                    return;
                }
                else if (parameters is CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnAccountRequest accountRequest)
                {
                    SynchronizeCancelAll(dependency, accountRequest);
                    return;
                }
                else if (parameters is CancelAllOpenOrdersRequests.CancelAllOpenOrdersOnSymbolAndAccountRequest symbolAndAccountRequest)
                {
                    SynchronizeCancelAll(dependency, symbolAndAccountRequest);
                    return;
                }
                else if (parameters is ClosePositionRequestParameters closeParams)
                {
                    SynchronizeClosePosition(dependency, closeParams);
                    return;
                }
                else if (parameters is LinkOCORequestParameters linkParams)
                {
                    SynchronizeLinkOco(dependency, linkParams);
                    return;
                }

                // Unsupported request types, and order requests without a TradingOperationResult,
                // are raised as errors inside the Execute callback.
                throw new ArgumentOutOfRangeException(LocalCopyTradingLanguage.EX_UNSUPPORTED_REQUEST, (Exception?)null);
            });
        }

        /// <summary>
        /// Синхронизировать действие с ордером на открытие.
        /// </summary>
        /// <param name="dependency">Зависимость.</param>
        /// <param name="parameters">Синхронизируемый запрос.</param>
        /// <param name="operationResult">Результат выполнения запроса на транзитном аккаунте.</param>
        /// <param name="useOrderQuantity">Если установлено, способ расчета объема наследуется от ордера.</param>
        /// <param name="placedOrderId">Идентификатор отправленного ордера.</param>
        void SynchronizePlaceOrder(SynchronizationDependency dependency, PlaceOrderRequestParameters parameters, TradingOperationResult operationResult, bool useOrderQuantity, out string? placedOrderId)
        {
            Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_PLACE_ORDER}{parameters} : {operationResult} : {useOrderQuantity}", LocalCopyTradingLanguage.ME);

            placedOrderId = default;

            // A dependency without a follower account cannot receive orders, so the placement
            // fails immediately.
            if (dependency.Account is null)
                throw new ArgumentNullException(nameof(dependency.Account));

            DependencySynchronizer state = GetSynchronizer(dependency, LocalCopyTradingLanguage.ME);

            // If the transit order is already linked to a follower order that is still open,
            // nothing is sent. This prevents a second follower order for the same transit order,
            // for example when a virtual-order sync and a request event arrive for the same order.
            if (state.TryGetLinkedOrderId(operationResult.OrderId, out placedOrderId))
            {
                if (dependency.OrderStates.TryGetValue(placedOrderId, out OrderState syncState) && syncState.IsOpened)
                {
                    Logger.DebugLog(dependency.ToString(), LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_TX_ORDER_EXISTS, LocalCopyTradingLanguage.ME);
                    return;
                }
            }

            // The transit symbol is mapped to the matching symbol on the follower connection; if
            // no mapping exists, the error names the source symbol.
            if (dependency.TryGetSymbol(parameters.Symbol, out Symbol ? ctSymbol, LocalCopyTradingLanguage.ME) is false)
                throw new Exception(LocalCopyTradingLanguage.EX_SYMBOL_SYNC_FAILED + parameters.Symbol.Name);

            // The transit request is cloned so that retargeting never changes the parameters other
            // dependencies still read.
            PlaceOrderRequestParameters params0 =
                (PlaceOrderRequestParameters)parameters.Clone();

            params0.Symbol = ctSymbol;
            params0.Account = dependency.Account;
            params0.OrderTypeId = parameters.OrderTypeId;
            // The synchronizer's own sending source is stamped on the copy. CanProcess then
            // rejects the copy if it is echoed back as a new request, which stops a feedback loop.
            params0.SendingSource = GetSendingSource();

            // If the copied type id does not resolve to an order type here, the first allowed
            // follower type with the same usage and behavior is used instead; if none exists, the
            // request fails.
            if (params0.OrderType is null)
            {
                OrderType? orderType =
                    ctSymbol
                    .GetAlowedOrderTypes(parameters.OrderType.Usage)
                    .FirstOrDefault(x => x.Behavior == parameters.OrderType.Behavior);

                if (orderType is null)
                    throw new Exception($"{LocalCopyTradingLanguage.EX_ORDER_TYPE}{parameters.OrderType.Id}");

                params0.OrderTypeId = orderType.Id;
            }

            CopyRequestParameters(parameters, params0);

            // The follower quantity comes from the dependency synchronizer unless the caller asked
            // to keep the quantity already set on the request, as SynchronizeVirtualOrder can.
            if (useOrderQuantity is false)
                params0.Quantity = state.CalculateQuantity(parameters, ctSymbol, dependency.Account);

            // SL items are rescaled only when every item carries an explicit quantity. The source
            // request quantity maps to the follower quantity; an empty list passes the All check
            // and simply loops over no items.
            if (parameters.StopLossItems.All(x => double.IsNaN(x.Quantity) is false))
                RecalculateItemQuantities(parameters.StopLossItems, parameters.Quantity, params0.StopLossItems, params0.Quantity, parameters.Symbol);

            if (parameters.TakeProfitItems.All(x => double.IsNaN(x.Quantity) is false))
                RecalculateItemQuantities(parameters.TakeProfitItems, parameters.Quantity, params0.TakeProfitItems, params0.Quantity, parameters.Symbol);

            // Prices are recalculated after quantities and use the follower order type's SL/TP
            // measurement.
            RecalculateSlTpPrices(dependency, parameters, params0, LocalCopyTradingLanguage.ME);

            // For a request that closes against a position, the follower position is looked up on
            // the same symbol and account with the side opposite to the request. If none is found,
            // the request fails.
            if (string.IsNullOrEmpty(parameters.PositionId) is false)
            {
                Position? position =
                    dependency
                    .Connection
                    .BusinessObjects
                    .Positions
                    .FirstOrDefault(x => x.Symbol.IsSameAs(ctSymbol) && x.Account.Equals(dependency.Account) && x.Side != parameters.Side);

                if (position is null)
                    throw new Exception($"{LocalCopyTradingLanguage.EX_POSITION_SYNC_FAILED}{parameters}");

                params0.PositionId = position.Id;
            }

            SynchronizerBase.PrepareRequest(params0);

            Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_SENDING_REQUEST}{params0}", LocalCopyTradingLanguage.ME);
            // Waits on the follower connection's rate limiter, when one exists, before sending;
            // the wait can be cancelled through the request token.
            dependency.Connection.Limitation?.Wait(params0.Type, params0.CancellationToken);

            TradingOperationResult syncOperationResult = Core.Instance.PlaceOrder(params0);

            // A rejection throws LocalCopyTradingException carrying the follower request, so
            // HandleRequestResult logs the parameters that were sent.
            if (syncOperationResult.Status != TradingOperationResultStatus.Success)
                throw new LocalCopyTradingException(syncOperationResult.Message, params0);

            Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_ORDER_EXCHANGE_REGISTRATION}{operationResult.OrderId}{LocalCopyTradingLanguage.EN_LOG_ARROW}{syncOperationResult.OrderId}", LocalCopyTradingLanguage.ME);
            // The link is recorded only after the follower order was accepted, so a failed
            // placement leaves no link behind.
            state.Link(operationResult.OrderId, syncOperationResult.OrderId, LocalCopyTradingLanguage.ME);
            placedOrderId = syncOperationResult.OrderId;

            Logger.LogTrading
            (
                dependency.Connection?.Name,
                $"{SynchronizationDependency.FormatRequest(parameters)}{LocalCopyTradingLanguage.EN_LOG_ARROW}{parameters.Symbol.Connection.Name}{LocalCopyTradingLanguage.EN_LOG_COLON}{RequestParametersFormatter.Format(params0)}",
                LocalCopyTradingLanguage.ME
            );
        }

        /// <summary>
        /// Синхронизировать обновление отложенного ордера.
        /// </summary>
        /// <param name="dependency">Зависимость.</param>
        /// <param name="parameters">Синхронизируемый запрос.</param>
        /// <param name="operationResult">Результат выполнения запроса на транзитном аккаунте.</param>
        /// <param name="executionPrice">Цена исполнения ордера-источника.</param>
        void SynchronizeModifyOrder(SynchronizationDependency dependency, ModifyOrderRequestParameters parameters, TradingOperationResult operationResult, double executionPrice)
        {
            string EN_SUBJECT_LOCAL = LocalCopyTradingLanguage.EN_MODIFY_ORDER;

            DependencySynchronizer state = GetSynchronizer(dependency, EN_SUBJECT_LOCAL);
            IOrder? ctOrder;

            // A linked follower order is searched among the current orders of the follower
            // connection. A missing connection or order yields null and ends in the null check
            // below.
            if (state.TryGetLinkedOrderId(parameters.OrderId, out string? endpoint))
            {
                ctOrder =
                    dependency
                    .Connection
                    ?.BusinessObjects
                    ?.Orders
                    ?.FirstOrDefault(x => x.Id == endpoint);
            }
            else
            {
                // With post-synchronization enabled, an unlinked modify is treated as an error
                // instead of guessing a follower order by price.
                if (TransitAccount.Settings.PostSynchronizationEnabled)
                {
                    throw new InvalidOperationException
                    (
                        $"{LocalCopyTradingLanguage.EX_ORDER_MODIFY1}{dependency.Account}{LocalCopyTradingLanguage.EX_ORDER_MODIFY2}{parameters.OrderId}"
                    );
                }

                // Otherwise a follower order is matched by side, behavior and the transit
                // execution price captured in OnNewRequest. A match is linked so later requests
                // for the same transit order resolve directly.
                ctOrder = FindVirtualOrder(dependency, parameters.Side, parameters.OrderType.Behavior, executionPrice);

                if (ctOrder is not null)
                    state.Link(parameters.OrderId, ctOrder.Id, EN_SUBJECT_LOCAL);
            }

            if (ctOrder is null)
                throw new ArgumentNullException(nameof(ctOrder));

            if (dependency.Account is null)
                throw new ArgumentNullException(nameof(dependency.Account));

            ModifyOrderRequestParameters params0 =
                (ModifyOrderRequestParameters)parameters.Clone();

            // The clone is retargeted to the follower order's identity. Its remaining quantity is
            // the starting quantity before it is recalculated below.
            params0.OrderId = ctOrder.Id;
            params0.Symbol = ctOrder.Symbol;
            params0.Account = dependency.Account;
            params0.PositionId = ctOrder.PositionId;
            params0.GroupId = ctOrder.GroupId;
            params0.Quantity = ctOrder.RemainingQuantity;
            params0.SendingSource = GetSendingSource();

            if (params0.OrderType is null)
            {
                OrderType? orderType =
                    ctOrder
                    .Symbol
                    .GetAlowedOrderTypes(parameters.OrderType.Usage)
                    .FirstOrDefault(x => x.Behavior == parameters.OrderType.Behavior);

                if (orderType is null)
                    throw new Exception($"{LocalCopyTradingLanguage.EX_ORDER_TYPE}{parameters.OrderType.Id}");

                params0.OrderTypeId = orderType.Id;
            }

            CopyRequestParameters(parameters, params0);

            // Regular orders get a freshly calculated quantity. For a bracket order, the follower
            // quantity is scaled from the transit and follower positions; if the transit order or
            // either position is missing, params0.Quantity is not reassigned here.
            if (ctOrder.IsBracket() is false)
            {
                params0.Quantity = state.CalculateQuantity(parameters, ctOrder.Symbol, ctOrder.Account);
            }
            else
            {
                // The transit order is fetched by id on the transit connection, because
                // TryGetProviderQuantity needs its related position.
                Order? orderById = Core.Instance.GetOrderById(parameters.OrderId, parameters.ConnectionId);

                if (orderById != null && TryGetProviderQuantity(dependency, orderById, parameters.Quantity, ctOrder, out double providerQuantity))
                    params0.Quantity = providerQuantity;
            }

            if (parameters.StopLossItems.All(x => double.IsNaN(x.Quantity) is false))
                RecalculateItemQuantities(parameters.StopLossItems, parameters.Quantity, params0.StopLossItems, params0.Quantity, parameters.Symbol);

            if (parameters.TakeProfitItems.All(x => double.IsNaN(x.Quantity) is false))
                RecalculateItemQuantities(parameters.TakeProfitItems, parameters.Quantity, params0.TakeProfitItems, params0.Quantity, parameters.Symbol);

            RecalculateSlTpPrices(dependency, parameters, params0, LocalCopyTradingLanguage.EN_MODIFY_ORDER);

            SynchronizerBase.PrepareRequest(params0);

            Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_SENDING_REQUEST}{params0}", LocalCopyTradingLanguage.EN_MODIFY_ORDER);
            dependency.Connection.Limitation?.Wait(params0.Type, params0.CancellationToken);

            // Отправка запроса на модификацию ордера
            TradingOperationResult syncOperationResult = Core.Instance.ModifyOrder(params0);

            if (syncOperationResult.Status != TradingOperationResultStatus.Success)
                throw new InvalidOperationException(syncOperationResult.Message);

            // When both the transit and the follower results report an order id, the old link is
            // removed and a new one is built from the ids in the two results.
            if
            (
                string.IsNullOrEmpty(operationResult.OrderId) is false
                &&
                string.IsNullOrEmpty(syncOperationResult.OrderId) is false
            )
            {
                Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_ORDER_EXCHANGE_REMOVED}{parameters.OrderId}{LocalCopyTradingLanguage.EN_LOG_ARROW}{endpoint}", EN_SUBJECT_LOCAL);

                state
                    .Unlink
                    (
                        parameters.OrderId,
                        endpoint,
                        true
                    );

                Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_ORDER_EXCHANGE_REGISTRATION}{operationResult.OrderId}{LocalCopyTradingLanguage.EN_LOG_ARROW}{syncOperationResult.OrderId}", EN_SUBJECT_LOCAL);

                state.Link(operationResult.OrderId, syncOperationResult.OrderId, EN_SUBJECT_LOCAL);
            }

            Logger.LogTrading
            (
                dependency.Connection?.Name,
                $"{SynchronizationDependency.FormatRequest(parameters)}{LocalCopyTradingLanguage.EN_LOG_ARROW}{parameters.Symbol.Connection.Name}{LocalCopyTradingLanguage.EN_LOG_COLON}{RequestParametersFormatter.Format(params0)}",
                EN_SUBJECT_LOCAL
            );
        }

        /// <summary>
        /// Синхронизировать удаление ордера.
        /// </summary>
        /// <param name="dependency">Зависимость.</param>
        /// <param name="parameters">Синхронизируемый запрос.</param>
        /// <param name="operationResult">Результат выполнения запроса на транзитном аккаунте.</param>
        void SynchronizeCancelOrder(SynchronizationDependency dependency, CancelOrderRequestParameters parameters, TradingOperationResult operationResult)
        {
            string EN_SUBJECT_LOCAL = LocalCopyTradingLanguage.EN_CANCEL_ORDER;
            DependencySynchronizer state = GetSynchronizer(dependency, EN_SUBJECT_LOCAL);
            IOrder? ctOrder;

            // A linked follower order must still exist on the follower connection; otherwise the
            // cancel fails with the missing id.
            if (state.TryGetLinkedOrderId(parameters.OrderId, out string ? endpoint))
            {
                ctOrder =
                    Core.Instance.GetOrderById(endpoint, dependency.ConnectionId)
                    ??
                    throw new InvalidOperationException($"{LocalCopyTradingLanguage.EX_ORDER_NOT_FOUND}{endpoint}");
            }
            else
            {
                // As in SynchronizeModifyOrder, guessing a follower order is allowed only when
                // post-synchronization is disabled.
                if (TransitAccount.Settings.PostSynchronizationEnabled)
                {
                    throw new InvalidOperationException
                    (
                        $"{LocalCopyTradingLanguage.EX_ORDER_MODIFY1}{dependency.Account}{LocalCopyTradingLanguage.EX_ORDER_MODIFY2}{parameters.OrderId}"
                    );
                }

                // The follower order is matched with the side, behavior and execution price of the
                // transit order attached to the cancel request.
                ctOrder = FindVirtualOrder(dependency, parameters.Order.Side, parameters.Order.OrderType.Behavior, parameters.Order.GetExecutionPrice());
            }

            if (ctOrder is null)
                throw new ArgumentNullException(nameof(ctOrder));

            Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_ORDER_EXCHANGE_REMOVED}{parameters.OrderId}{LocalCopyTradingLanguage.EN_LOG_ARROW}{ctOrder.Id}", EN_SUBJECT_LOCAL);
            // The link between the transit id and the resolved follower id is removed before the
            // cancel is sent.
            state.Unlink(parameters.OrderId, ctOrder.Id, true);

            // A new request is built rather than a clone, carrying only the follower order and the
            // synchronizer's sending source.
            CancelOrderRequestParameters params0 = new CancelOrderRequestParameters
            {
                Order = ctOrder,
                SendingSource = GetSendingSource()
            };

            Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_SENDING_REQUEST}{params0}", EN_SUBJECT_LOCAL);
            dependency.Connection.Limitation?.Wait(params0.Type, params0.CancellationToken);

            // Отправка запроса на удаление ордера
            TradingOperationResult syncOperationResult = Core.Instance.CancelOrder(params0);

            if (syncOperationResult.Status != TradingOperationResultStatus.Success)
                throw new InvalidOperationException(syncOperationResult.Message);

            Logger.LogTrading
            (
                dependency.Connection?.Name,
                $"{SynchronizationDependency.FormatRequest(parameters)}{LocalCopyTradingLanguage.EN_LOG_ARROW}{parameters.Order.Symbol.Connection.Name}{LocalCopyTradingLanguage.EN_LOG_COLON}{ctOrder.Format()}",
                EN_SUBJECT_LOCAL
            );
        }

        /// <summary>
        /// Синхронизировать закрытие позиции.
        /// </summary>
        /// <param name="dependency">Зависимость.</param>
        /// <param name="parameters">Синхронизируемый запрос.</param>
        void SynchronizeClosePosition(SynchronizationDependency dependency, ClosePositionRequestParameters parameters)
        {
            // The position's symbol is mapped to the follower connection; if no mapping exists,
            // the error names the source symbol.
            if (dependency.TryGetSymbol(parameters.Position.Symbol, out Symbol? ctSymbol, LocalCopyTradingLanguage.ME) is false)
                throw new Exception(LocalCopyTradingLanguage.EX_SYMBOL_SYNC_FAILED + parameters.Position.Symbol.Name);

            // If no follower position exists on that symbol and side, there is nothing to close
            // and the request is dropped without an error.
            if (TryGetPosition(dependency, ctSymbol, parameters.Position.Side, out Position? ctPosition) is false)
                return;

            PreparePositionClosing(dependency, ctPosition);

            // The closed share of the transit position is copied as a fraction: closing 1 of 4
            // lots gives 0.25, so a 2-lot follower position closes 0.5. No lot-step rounding is
            // applied here.
            double quantityPercent = parameters.CloseQuantity / parameters.Position.Quantity;

            ClosePositionRequestParameters params0 = new ClosePositionRequestParameters()
            {
                Position = ctPosition,
                CloseQuantity = quantityPercent * ctPosition.Quantity,
                SendingSource = GetSendingSource()
            };

            // The rate limiter is taken from the follower position's symbol connection.
            ctPosition.Symbol.Connection.Limitation?.Wait(params0.Type, params0.CancellationToken);

            // The close result is checked, so a rejected close is reported as an error rather
            // than logged as synchronized.
            TradingOperationResult syncOperationResult = Core.Instance.ClosePosition(params0);

            if (syncOperationResult.Status != TradingOperationResultStatus.Success)
                throw new InvalidOperationException(syncOperationResult.Message);

            Logger.LogTrading(dependency.Connection?.Name, SynchronizationDependency.FormatRequest(parameters), LocalCopyTradingLanguage.ME);
        }

        /// <summary>
        /// Синхронизировать связывания OCO.
        /// </summary>
        /// <param name="dependency">Зависимость.</param>
        /// <param name="parameters">Синхронизируемый запрос.</param>
        void SynchronizeLinkOco(SynchronizationDependency dependency, LinkOCORequestParameters parameters)
        {
            // Only transit orders that have a link, and whose follower order still exists on the
            // follower connection, contribute to the OCO group.
            List<IOrder> ordersToLink = new List<IOrder>();

            DependencySynchronizer state = GetSynchronizer(dependency, LocalCopyTradingLanguage.EN_LINK_OCO_ORDERS);

            foreach (IOrder order in parameters.OrdersToLink)
            {
                if (state.TryGetLinkedOrderId(order.Id, out string? endpoint))
                {
                    Order? ctOrder = Core.Instance.GetOrderById(endpoint, dependency.ConnectionId);

                    if (ctOrder != null)
                        ordersToLink.Add(ctOrder);
                }
            }

            // An OCO link needs at least two orders; with fewer, the request is logged as
            // unprocessed and nothing is sent.
            if (ordersToLink.Count < 2)
            {
                Logger.LogTrading(dependency.Connection?.Name, LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_UNPROCESSED, LocalCopyTradingLanguage.EN_LINK_OCO_ORDERS);
                return;
            }

            // The follower request keeps the original cancellation token but gets a new sending
            // source and the follower orders.
            Core.Instance.SendCustomRequest
            (
                dependency.ConnectionId,
                new LinkOCORequestParameters
                {
                    CancellationToken = parameters.CancellationToken,
                    SendingSource = GetSendingSource(),
                    OrdersToLink = ordersToLink
                }
            );

            Logger.LogTrading(dependency.Connection?.Name, SynchronizationDependency.FormatRequest(parameters), LocalCopyTradingLanguage.EN_LINK_OCO_ORDERS);
        }

        /// <summary>
        /// Событие возникает при получении торговой операции от терминала.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент события.</param>
        void OnNewRequest(object sender, RequestEventArgs e)
        {
            // Filtered requests are neither registered nor tracked, so the matching performed
            // event is filtered the same way.
            if (CanProcess(e.RequestParameters) is false)
                return;

            // For a modify request, the transit order's execution price is stored under the
            // request id when the request is announced. HandleRequestResult later uses it to find
            // virtual follower orders.
            if (e.RequestParameters is ModifyOrderRequestParameters mParams)
            {
                Order? ctOrder = Core.Instance.GetOrderById(mParams.OrderId, ParentConnection?.Id);

                if (ctOrder != null)
                    _executionPrices[e.RequestParameters.RequestId] = ctOrder.GetExecutionPrice();
            }

            // Registration is paired with the Release in OnNewPerformedRequest.
            _operationsBuffer.Register(e.RequestParameters);
        }

        /// <summary>
        /// Событие возникает при выполнении (или отмене) торговой операции на транзитном акааунте.
        /// </summary>
        /// <param name="sender">Источник события.</param>
        /// <param name="e">Аргумент события.</param>
        void OnNewPerformedRequest(object sender, PerformedRequestEventArgs e)
        {
            if (CanProcess(e.RequestParameters) is false)
                return;

            // Handling is queued to ActionsProcessor. The finally block drops the stored execution
            // price and releases the buffer entry even when handling throws.
            ActionsProcessor.Push(() =>
            {
                try
                {
                    HandleRequestResult(e.RequestParameters, e.RequestResult);
                }
                finally
                {
                    _executionPrices.Remove(e.RequestParameters.RequestId);
                    _operationsBuffer.Release(e.RequestParameters);
                }
            });
        }

        /// <summary>
        /// Обработка результата выполнения торговой операции.
        /// </summary>
        /// <param name="parameters">Торговая операция.</param>
        /// <param name="result">Результат выполнения торговой операции.</param>
        void HandleRequestResult(RequestParameters parameters, object result)
        {
            // A failed transit operation is not copied to followers. The one exception is a failed
            // cancel of an order already recorded as not opened; that cancel still goes to the
            // followers.
            if (result is TradingOperationResult tradingOperationResult && tradingOperationResult.Status != TradingOperationResultStatus.Success)
            {
                if (parameters is CancelOrderRequestParameters cancelParams && TransitAccount.OrderStates.TryGetValue(cancelParams.OrderId, out OrderState orderState) && orderState.IsOpened is false)
                {
                    // If the transaction is not active, this means that there is no order to cancel locally and remotely.
                }
                else
                {
                    Logger.LogError(this.ParentConnection?.Name, tradingOperationResult.Message, default, LocalCopyTradingLanguage.EN_OPERATION);
                    return;
                }
            }

            // Modify and cancel requests for orders listed in ExistingOrdersCache are skipped.
            // SynchronizeVirtualOrder and OnOrderRemoved take ids out of this cache.
            if (parameters is ModifyOrderRequestParameters modifyParams && TransitAccount.ExistingOrdersCache.Contains(modifyParams.OrderId) ||
                parameters is CancelOrderRequestParameters cancelParams1 && TransitAccount.ExistingOrdersCache.Contains(cancelParams1.OrderId))
            {
                Logger.DebugLog(ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_ORDER_EXQUIRED}{parameters}", LocalCopyTradingLanguage.EN_OPERATION);
                return;
            }

            List<SynchronizationDependency> dependencies = new List<SynchronizationDependency>();
            GroupTradingOperation? parentGroup = (parameters as ISubTradingOperation)?.ParentOperation;

            Logger.DebugLog(ToString(), $"{parameters}", LocalCopyTradingLanguage.EN_OPERATION);

            // For a sub-operation of a group, dependencies for which ContainsOperation reports the
            // parent group are skipped; all other active dependencies are collected.
            foreach (SynchronizationDependency dependency in TransitAccount.ActiveDependencies)
                if (parentGroup is not null && dependency.ContainsOperation(parentGroup))
                    continue;
                else
                    dependencies.Add(dependency);

            if (dependencies.Any() is false)
                return;

            Logger.LogTrading(ParentConnection?.Name, SynchronizerBase.DescribeRequest(parameters), LocalCopyTradingLanguage.EN_OPERATION);

            // The price stays NaN for requests other than modify. A modify uses the price captured
            // in OnNewRequest, or the request's own execution price if none was stored.
            double executionPrice = double.NaN;

            if (parameters is ModifyOrderRequestParameters modifyParams1)
                if (_executionPrices.TryGetValue(parameters.RequestId, out executionPrice) is false)
                    executionPrice = modifyParams1.GetExecutionPrice();

            // Dependencies are processed in parallel, and each catches its own errors, so one
            // failing follower does not stop the others. The call blocks until all are done.
            Parallel
                .ForEachAsync(dependencies, ParallelismOptions, (e, x) =>
                {
                    try
                    {
                        DispatchRequest(e, parameters, result, executionPrice);
                    }
                    catch (LocalCopyTradingException err)
                    {
                        Logger.LogError(e.Connection?.Name, err.GetMessageRecursive(), err.OrderRequestParameters, LocalCopyTradingLanguage.EN_OPERATION);
                    }
                    catch (Exception err)
                    {
                        Logger.LogError(e.Connection?.Name, err.GetMessageRecursive(), default, LocalCopyTradingLanguage.EN_OPERATION);
                    }

                    return ValueTask.CompletedTask;
                })
                .GetResultWithoutContextCapturing();
        }

        /// <summary>
        /// Сгенерировать оповещение о событии добавления ордера.
        /// </summary>
        /// <param name="order">Открытый ордер.</param>
        void OnOrderAdded(Order order)
        {
            // Order events are ignored while the transit account is inactive.
            if (TransitAccount.IsActive is false)
                return;

            // A new transit order is reported to every dependency synchronizer created so far,
            // under the lock.
            if (TransitAccount.IsRelatedTradingObject(order))
            {
                lock (_synchronizersLock)
                    foreach ((SynchronizationDependency _, DependencySynchronizer synchronizer) in _synchronizers)
                        synchronizer.OnTransitOrderAdded(order);
            }

            // An order on a follower account goes only to the synchronizer of the active
            // dependency it belongs to, creating that synchronizer if needed.
            foreach (SynchronizationDependency dependency in TransitAccount.ActiveDependencies)
                if (dependency.IsActive && dependency.IsRelatedTradingObject(order))
                    GetSynchronizer(dependency, LocalCopyTradingLanguage.EN_YOU_OPEN_ORDER).OnOrderAdded(order);
        }

        /// <summary>
        /// Сгенерировать оповещение о событии удалении ордера.
        /// </summary>
        /// <param name="order">Закрытый ордер.</param>
        void OnOrderRemoved(Order order)
        {
            if (TransitAccount.IsActive is false)
                return;

            // Relation to the transit account is checked once and passed on, so each synchronizer
            // knows whether the removed order was a transit order or a follower order.
            bool isRelated = TransitAccount.IsRelatedTradingObject(order);

            // Removing the id keeps ExistingOrdersCache from holding orders that no longer exist.
            if (isRelated)
                TransitAccount.ExistingOrdersCache.Remove(order.Id);

            // Removal of a transit order is reported to every active dependency; removal of a
            // follower order is reported only to its own dependency.
            foreach (SynchronizationDependency dependency in TransitAccount.ActiveDependencies)
                if (dependency.IsActive && (isRelated || dependency.IsRelatedTradingObject(order)))
                    GetSynchronizer(dependency, LocalCopyTradingLanguage.EN_YOU_CLOSE_ORDER).OnOrderRemoved(order, isRelated);
        }

        /// <summary>
        /// Сгенерировать оповещение о событии завершения ордера.
        /// </summary>
        /// <param name="order">Завершенный ордер.</param>
        void OnOrdersHistoryAdded(OrderHistory order)
        {
            if (TransitAccount.IsActive is false)
                return;

            if (TransitAccount.IsRelatedTradingObject(order))
            {
                // The transit order's final status is recorded before any post-synchronization
                // decision.
                TransitAccount.UpdateOrderState(order.Id, order.Status);

                if (TransitAccount.Settings.PostSynchronizationEnabled is false)
                    return;

                // A trailing stop linked in every active dependency does not trigger a bulk run.
                // Because All is true on an empty set, with no active dependencies a trailing stop
                // never schedules one.
                if
                (
                    order.OrderType?.Behavior == OrderTypeBehavior.TrailingStop
                    &&
                    TransitAccount.ActiveDependencies.All(x => x.IsOrderLinked(order.Id))
                )
                    return;

                SchedulePostSynchronization();

                // Debounced scheduling: each call cancels the pending delay and starts a new one.
                // With a delay of 500 ms and history events at 0 and 300 ms, a single run starts
                // at about 800 ms.
                void SchedulePostSynchronization()
                {
                    lock (_postSynchronizationLock)
                    {
                        _postSynchronizationCancellation?.Cancel();
                        _postSynchronizationCancellation = new CancellationTokenSource();
                        CancellationToken token = _postSynchronizationCancellation.Token;

                        // Exceptions thrown while starting the delay, such as an out-of-range
                        // delay value, are swallowed, and then no run is scheduled.
                        try
                        {
                            Task
                                .Delay(TransitAccount.Settings.PostSynchronizationDelayMs, token)
                                .ContinueWith
                                (
                                    x =>
                                    {
                                        // The token is checked again because cancellation can
                                        // arrive after the delay finished but before the
                                        // continuation body runs.
                                        if (token.IsCancellationRequested)
                                            return;

                                        // If the buffer refused to start, the run is rescheduled
                                        // after another full delay. This repeats until a run
                                        // starts or a newer event cancels the chain.
                                        if (Synchronize(false))
                                            return;

                                        SchedulePostSynchronization();
                                    },
                                    token
                                );
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
            }
            else
            {
                // A follower order's final status is written to the state table of each active
                // dependency that owns the order.
                foreach (SynchronizationDependency dependency in TransitAccount.ActiveDependencies)
                {
                    if (dependency.IsRelatedTradingObject(order) is false)
                        continue;

                    // Follower order states are recorded in the state table of each dependency
                    // that owns the order.
                    dependency.UpdateOrderState(order.Id, order.Status);
                }
            }
        }

        /// <summary>
        /// Обновить синхронизаторы всех зависимостей.
        /// </summary>
        protected override void OnRefreshRequested(object? sender)
        {
            // Every dependency synchronizer created so far is refreshed under the lock;
            // dependencies that have none yet are not touched.
            lock (_synchronizersLock)
                foreach (var p in _synchronizers)
                    p.Value.Refresh();
        }

        /// <summary>
        /// Проверить возможность обработки торговой операции.
        /// </summary>
        /// <param name="parameters">Параметры торговой операции.</param>
        bool CanProcess(RequestParameters parameters)
        {
            // Requests on an inactive transit account are never buffered or copied.
            if (TransitAccount.IsActive is false)
                return false;

            // Предотвратить зацикливание
            if (parameters.SendingSource == GetSendingSource())
                return false;

            // Параметры торговой операции имеют активный аккаунт
            if (parameters is ICurrentAccount currentAccount && currentAccount.CurrentAccount.Equals(TransitAccount.Account) is false)
            {
                // Requests for another account on the same connection are ignored; only a debug
                // log records the mismatch.
                Logger.DebugLog(TransitAccount.ToString(), $"{LocalCopyTradingLanguage.EN_OPERATION_ACCOUNT_MISMATCH}{currentAccount.CurrentAccount}{LocalCopyTradingLanguage.EN_LOG_ARROW}{TransitAccount.Account}", LocalCopyTradingLanguage.EN_OPERATION);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Проверить возможность обработки ордера.
        /// </summary>
        /// <param name="dependency">Зависимость.</param>
        /// <param name="order">Ордер.</param>
        /// <param name="quantity">Объем позиции (наследуется исключительно виртуальным ордером).</param>
        /// <param name="provider">Ордер на открытие позиции транзитного аккаунта.</param>
        /// <param name="providerQuantity">Доступный объем для закрытия позиции-источника.</param>
        bool TryGetProviderQuantity(SynchronizationDependency dependency, IOrder order, double quantity, IOrder provider, out double providerQuantity)
        {
            // Stays NaN when the method returns false, and callers then keep their own quantity.
            providerQuantity = double.NaN;

            // Both the transit order and the follower order must belong to a position; otherwise
            // the proportional quantity cannot be computed.
            if (order.TryGetRelatedPosition(out Position? orderPosition) is false || provider.TryGetRelatedPosition(out Position? providerPosition) is false)
            {
                Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_LINKING_OCO_FAILED}{order}{LocalCopyTradingLanguage.EN_LOG_ARROW}{provider}", LocalCopyTradingLanguage.EN_LINK_OCO_ORDERS);
                return false;
            }

            // The requested share of the transit position is capped at 1. A quantity of 1 against
            // a 4-lot transit position gives 0.25, and a quantity of 6 gives 1.
            double shareQuantity = Math.Min(1d, quantity / orderPosition.Quantity);

            // The share is applied to the follower position and rounded to its lot step: 0.25 of a
            // 2-lot position with a lot step of 0.1 gives 0.5.
            providerQuantity = CoreMath.RoundToIncrement(Math.Min(providerPosition.Quantity, (providerPosition.Quantity * shareQuantity)), provider.Symbol.LotStep);

            Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_NEW_MODIFY_QUANTITY}{providerQuantity}", LocalCopyTradingLanguage.EN_LINK_OCO_ORDERS);
            return true;
        }

        /// <summary>
        /// Перерасчет их объемов для дочерних ордеров.
        /// </summary>
        /// <param name="eItem">Исходный объем дочерних ордеров.</param>
        /// <param name="eOrderQuantity">Исходный объем позиции.</param>
        /// <param name="sharedItem">Синхронизируемые дочерние ордера.</param>
        /// <param name="sharedQuantity">Синхронизируемый объем позиции.</param>
        /// <param name="symbol">Символ.</param>
        void RecalculateItemQuantities(List<SlTpHolder> eItem, double eOrderQuantity, List<SlTpHolder> sharedItem, double sharedQuantity, Symbol symbol)
        {
            // Source item quantities are rescaled from the source order quantity to the follower
            // quantity by DependencySynchronizer.RecalculateQuantities.
            double[] item2Quantity = DependencySynchronizer.RecalculateQuantities(eItem.Select(x => x.Quantity).ToArray(), eOrderQuantity, sharedQuantity, symbol);

            // Items are paired by position, so the follower list is expected to keep the same
            // order as the source list.
            for (int ind = 0; ind < sharedItem.Count; ind++)
                sharedItem[ind].Quantity = item2Quantity[ind];
        }

        /// <summary>
        /// Обработка параметров связанных ордеров.
        /// </summary>
        /// <param name="dependency">Зависимость.</param>
        /// <param name="parameters">Исходный запрос.</param>
        /// <param name="syncParams">Синхронизируемый запрос.</param>
        /// <param name="callerName">Имя метода, вызвавшего операцию синхронизации.</param>
        void RecalculateSlTpPrices(SynchronizationDependency dependency, OrderRequestParameters parameters, OrderRequestParameters syncParams, [CallerMemberName] string? callerName = null)
        {
            // Without a follower order type, the target SL/TP measurement is unknown, so prices
            // are left as they are.
            if (syncParams.OrderType is null)
            {
                Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_SLTP_TRAILING_CHARGE_FAILED}{syncParams}", callerName);
                return;
            }

            // The source symbol's last price must be available, because tick and price conversions
            // below run on the source symbol.
            if (parameters.Symbol is null || double.IsNaN(parameters.Symbol.Last))
            {
                Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_LAST_PRICE_FAILED}{parameters}", callerName);
                return;
            }

            // The base price falls back in turn to the request's execution price, the follower
            // symbol's last price and the source symbol's last price.
            double executionPrice = syncParams.GetExecutionPrice();

            if (double.IsNaN(executionPrice))
                executionPrice = syncParams.Symbol.Last;

            if (double.IsNaN(executionPrice))
                executionPrice = parameters.Symbol.Last;

            if (double.IsNaN(executionPrice))
            {
                Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_BASE_PRICE_FAILED}{parameters}", callerName);
                return;
            }

            // Рассчитать SL/TP
            void RecalculateItemPrices(IList<SlTpHolder>? sltpItem, int mult, double eOrderExecutionPrice, Func<double, SlTpHolder, SlTpHolder> createItem)
            {
                // A null list is skipped; an empty list simply loops over no items.
                if (sltpItem is null)
                    return;

                for (int ind = 0; ind < sltpItem.Count; ind++)
                {
                    SlTpHolder item = sltpItem[ind];

                    // Trailing items, and items already in the follower type's measurement, are
                    // kept unchanged.
                    if (item.IsTrailing || item.PriceMeasurement == syncParams.OrderType.SLTPPriceMeasurement)
                        continue;

                    // For an absolute target, the item's offset is applied from the base price.
                    // With a buy order, an SL offset of 20 becomes CalculatePrice(base, -20),
                    // placing the stop below the base.
                    if (syncParams.OrderType.SLTPPriceMeasurement == PriceMeasurement.Absolute)
                    {
                        double price = parameters.Symbol.CalculatePrice(eOrderExecutionPrice, mult * item.Price);

                        Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_PRICE_CHANGED}{item}{LocalCopyTradingLanguage.EN_LOG_ARROW}{price}", LocalCopyTradingLanguage.EN_REFRESH);

                        // The item is replaced with a new holder instead of being mutated in
                        // place.
                        sltpItem[ind] = createItem(price, item);
                    }
                    else
                    {
                        // For an offset target, the absolute item price becomes a tick distance
                        // from the base price. The absolute value drops the sign, so the direction
                        // comes from the order side.
                        double price = Math.Abs(parameters.Symbol.CalculateTicks(eOrderExecutionPrice, item.Price));

                        Logger.DebugLog(dependency.ToString(), $"{LocalCopyTradingLanguage.EN_LOG_SYNCHRONIZATION_TICKS_CHANGED}{item}{LocalCopyTradingLanguage.EN_LOG_ARROW}{price}", LocalCopyTradingLanguage.EN_REFRESH);

                        sltpItem[ind] = createItem(price, item);
                    }
                }
            }

            // Stop loss goes below the base for buys and above for sells; take profit is the
            // mirror image.
            int slMultiplier = syncParams.Side == Side.Buy ? -1 : 1;
            int tpMultiplier = syncParams.Side == Side.Sell ? -1 : 1;

            // New SL holders are created as non-trailing, which is consistent with trailing items
            // being skipped before conversion.
            RecalculateItemPrices(syncParams.StopLossItems, slMultiplier, executionPrice, (price, item) => SlTpHolder.CreateSL(price, syncParams.OrderType.SLTPPriceMeasurement, false, item.Quantity, item.QuantityPercentage));
            RecalculateItemPrices(syncParams.TakeProfitItems, tpMultiplier, executionPrice, (price, item) => SlTpHolder.CreateTP(price, syncParams.OrderType.SLTPPriceMeasurement, item.Quantity, item.QuantityPercentage));
        }

        /// <summary>
        /// Получить ордер на открытие.
        /// </summary>
        /// <param name="dependency">Зависимость.</param>
        /// <param name="side">Сторона.</param>
        /// <param name="behavior">Необходимый тип ордера.</param>
        /// <param name="price">Цена ордера-источника.</param>
        /// <returns>Найденный ордер, иначе - <c>null</c>.</returns>
        IOrder? FindVirtualOrder(SynchronizationDependency dependency, Side side, OrderTypeBehavior behavior, double price)
        {
            // Candidates are follower orders not in the dependency's ExistingOrdersCache, with the
            // same side and behavior. Each is keyed by its percent deviation from the source
            // price: 100.04 against 100 gives 0.04. Equal deviations keep the first order.
            Dictionary<double, Order> dic =
                dependency.Connection.BusinessObjects.Orders
                .Where(x => (dependency.ExistingOrdersCache.Contains(x.Id) is false) && x.Side == side && x.OrderType.Behavior == behavior)
                .GroupBy(x => Math.Abs(x.GetExecutionPrice() / price - 1d) * 100d)
                .ToDictionary(x => x.Key, x => x.First());

            if (dic.Any() is false)
                return default;

            // Only deviations up to 0.05 percent qualify. NaN keys, for example from a NaN source
            // price, fail the comparison and are dropped.
            var keys =
                dic
                .Keys
                .Where(x => x <= 0.05)
                .ToList();

            if (keys.Any() is false)
                return default;

            // The closest qualifying order is chosen.
            var result = keys.Min();

            return dic[result];
        }

        /// <summary>
        /// Получить синхронизатор пересылаемых запросов/полученных уведомлений.
        /// </summary>
        /// <param name="dependency">Зависимость синхронизации транзитного аккаунта с аккаунтами получателями.</param>
        /// <param name="callerName">Имя метода, вызвавшего операцию синхронизации.</param>
        /// <returns>Активный синхронизатор торговых запросов/уведомлений.</returns>
        DependencySynchronizer GetSynchronizer(SynchronizationDependency dependency, [CallerMemberName] string? callerName = null)
        {
            DependencySynchronizer? state;

            // Lookup and insert happen under the lock, so parallel dispatches for one dependency
            // always share a single synchronizer instance.
            lock (_synchronizersLock)
                if (_synchronizers.TryGetValue(dependency, out state) is false)
                    _synchronizers.Add(dependency, state = new DependencySynchronizer(TransitAccount, dependency, this));

            if (state is null)
                Logger.DebugLog(dependency.ToString(), LocalCopyTradingLanguage.EX_SYNC_ORDER_FAILED, callerName);

            return state!;
        }

        /// <summary>
        /// Событие генерируется при закрытии сообщения.
        /// </summary>
        /// <param name="result">Результат подтверждения.</param>
        void OnPostSynchronizationConfirmation(MessageBoxResult result)
        {
            // Dismissing or declining the confirmation calls OnPostSynchronizationDeclined. Any
            // other answer starts a forced bulk run on the thread pool, so the notification
            // callback returns at once, and the run's result is ignored.
            if (result is MessageBoxResult.None or MessageBoxResult.Cancel or MessageBoxResult.No)
                OnPostSynchronizationDeclined();
            else
                Task.Run(() => Synchronize(true));
        }
    }
}
