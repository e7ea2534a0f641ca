/*
 * Bridges a trading engine's account, order and position data into the platform's vendor messages,
 * and sends new orders to that engine. Snapshot requests and order submissions share one pattern.
 * Each takes a fresh id from the shared counter lastRequestId, parks a ResponseWaiter under that
 * id in _responseWaiters and calls the engine. It then blocks up to a timeout and removes the
 * waiter again. P&L records go through pnlCallbak, which turns them into account messages carrying
 * a balance and extra info items; GetPositions routes its account-level rows there too. The maps
 * _accountsMap, _bracketsMap, _pnlMap, accountBalances and signedPositionQuantities carry state
 * between these methods.
 */
namespace GarmevioVendor
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime;
    using System.Threading;
    using com.omnesys.rapi;
    using n = global::a.n;

    using 쑻;

    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.Integration;

    using TradingPlatform.BusinessLayer.Utils;
    

    public sealed partial class GarmevioVendor :   TradingPlatform.BusinessLayer.Integration.Vendor
    {
        #region  Inner Callbacks

        /// <summary>
        /// Builds one MessageAccount from a P&amp;L record and pushes it. Fields the record marks
        /// as unused become NaN in the info items, so the platform can tell them apart from a real
        /// zero.
        /// </summary>
        private void pnlCallbak(PnlInfo pnl) {
            // Records for accounts not in _accountsMap are dropped without any message.
            if (!this._accountsMap.TryGetValue(pnl.Account.AccountId,out AccountInfo account))
            {
                return;
            }

            double closedPnl = pnl.ClosedPnl.Use? pnl.ClosedPnl.Value: double.NaN;
            double openPnl = pnl.OpenPnl.Use ? pnl.OpenPnl.Value : double.NaN;
            // Starts as NaN so the total stays NaN only when both parts are missing. For example,
            // closed 120 and open -30 give 90, while closed 120 with no open value gives 120.
            double pnlTotal = double.NaN;

            if (!double.IsNaN(closedPnl)) {
                if (double.IsNaN(pnlTotal)) {
                    pnlTotal = 0;
                }
                pnlTotal += closedPnl;
            }

            if (!double.IsNaN(openPnl)) {
                if (double.IsNaN(pnlTotal)) {
                    pnlTotal = 0;
                }
                pnlTotal += openPnl;
            }

            // Unlike the info items, a missing balance becomes 0 rather than NaN. That 0 is both
            // stored and pushed as the account balance.
            double newBalance = pnl.AccountBalance.Use ? pnl.AccountBalance.Value : 0;

            // Keeps the latest balance per account id, overwriting the previous value on each
            // record.
            this.accountBalances[pnl.Account.AccountId] = newBalance;
           

            MessageAccount messageAccount = new MessageAccount
            {
                AccountId = pnl.Account.AccountId,
                AccountName = this.GetAccountDisplayName(account.AccountName, account.AccountId),
                Balance = newBalance
            };
            // Each item is added in SortIndex order from 500 upward. Every item shares the group
            // from n.쓇() and is formatted as money.
            var additionalInfoItems = new List<AdditionalInfoItem>();
            additionalInfoItems.Add(new AdditionalInfoItem
            {
                NameKey = loc.key(n.쓀쒏()),
                GroupInfo = n.쓇(),
                Id = n.쓀쒥(),
                SortIndex = 500,
                ToolTipKey = loc.key(n.쓀쒀()),
                Value = pnl.AvailableBuyingPower.Use ? pnl.AvailableBuyingPower.Value : double.NaN,
                DataType = ComparingType.Number,
                FormatingType = AdditionalInfoItemFormatingType.Money
            });

            additionalInfoItems.Add(new AdditionalInfoItem
            {
                NameKey = loc.key(n.쓀쒍()),
                GroupInfo = n.쓇(),
                Id = n.쓀쑽(),
                SortIndex = 510,
                ToolTipKey = loc.key (n.쓀쓈()),
                Value = pnl.ReservedBuyingPower.Use ? pnl.ReservedBuyingPower.Value : double.NaN,
                DataType = ComparingType.Number,
                FormatingType = AdditionalInfoItemFormatingType.Money
            });

            additionalInfoItems.Add(new AdditionalInfoItem
            {
                NameKey = loc.key(n.쓀쓛()),
                GroupInfo = n.쓇(),
                Id = n.쓀쓸(),
                SortIndex = 520,
                ToolTipKey = loc.key(n.쓀쒄()),
                Value = pnl.UsedBuyingPower.Use ? pnl.UsedBuyingPower.Value : double.NaN,
                DataType = ComparingType.Number,
                FormatingType = AdditionalInfoItemFormatingType.Money
            });

            additionalInfoItems.Add(new AdditionalInfoItem
            {
                NameKey = loc.key(n.쓀쒓()),
                GroupInfo = n.쓇(),
                Id = n.쓀쒦(),
                SortIndex = 530,
                ToolTipKey = loc.key(n.쓀쓧()),
                Value = pnl.CashOnHand.Use ? pnl.CashOnHand.Value : double.NaN,
                DataType = ComparingType.Number,
                FormatingType = AdditionalInfoItemFormatingType.Money
            });

            additionalInfoItems.Add(new AdditionalInfoItem
            {
                NameKey = loc.key(n.쓀쓗()),
                GroupInfo = n.쓇(),
                Id = n.쓀쒷(),
                SortIndex = 540,
                ToolTipKey = loc.key(n.쓀쓝()),
                Value = pnl.MarginBalance.Use ? pnl.MarginBalance.Value : double.NaN,
                DataType = ComparingType.Number,
                FormatingType = AdditionalInfoItemFormatingType.Money
            });

            additionalInfoItems.Add(new AdditionalInfoItem
            {
                NameKey = loc.key(n.쓀쒙()),
                GroupInfo = n.쓇(),
                Id = n.쓀쓍(),
                SortIndex = 550,
                ToolTipKey = loc.key(n.쓀쓞()),
                Value = pnl.ReservedMargin.Use ? pnl.ReservedMargin.Value : double.NaN,
                DataType = ComparingType.Number,
                FormatingType = AdditionalInfoItemFormatingType.Money
            });

            // The open and closed P&L items reuse the already-resolved values, so a missing field
            // shows as NaN here as well.
            additionalInfoItems.Add(new AdditionalInfoItem
            {
                NameKey = loc.key(n.쓀쓐()),
                GroupInfo = n.쓇(),
                Id = n.쓀쓄(),
                SortIndex = 560,
                ToolTipKey = loc.key(n.쓀쓐()),
                Value = openPnl,
                DataType = ComparingType.Number,
                FormatingType = AdditionalInfoItemFormatingType.Money
            });

            additionalInfoItems.Add(new AdditionalInfoItem
            {
                NameKey = loc.key(n.쓀쒲()),
                GroupInfo = n.쓇(),
                Id = n.쓀쒟(),
                SortIndex = 570,
                ToolTipKey = loc.key(  n.쓀쒲()),
                Value = closedPnl,
                DataType = ComparingType.Number,
                FormatingType = AdditionalInfoItemFormatingType.Money,

            }); ;

            // Total of the available P&L parts, computed above.
            additionalInfoItems.Add(new AdditionalInfoItem
            {
                NameKey = loc.key(  n.쓀쒫()),
                GroupInfo = n.쓇(),
                Id = n.쓀쓳(),
                SortIndex = 575,
                ToolTipKey = loc.key(n.쓀쒫()),
                Value = pnlTotal,
                DataType = ComparingType.Number,
                FormatingType = AdditionalInfoItemFormatingType.Money
            });

            additionalInfoItems.Add(new AdditionalInfoItem
            {
                NameKey = loc.key(n.쓀쒑()),
                GroupInfo = n.쓇(),
                Id = n.쓀쓌(),
                SortIndex = 575,
                ToolTipKey = loc.key(n.쓀쒑()),
                Value = pnl.AccountBalance.Use && pnl.CashOnHand.Use? pnl.AccountBalance.Value - pnl.CashOnHand.Value : double.NaN,
                DataType = ComparingType.Number,
                FormatingType = AdditionalInfoItemFormatingType.Money
            });


        

         

            messageAccount.AccountAdditionalInfo = additionalInfoItems;

            this.PushMessage(messageAccount);
        }

        /// <summary>
        /// Fetches the user profile and then pushes a message for each qualifying known account.
        /// The cancellation token both stops the method before the request and ends the 15-second
        /// wait early.
        /// </summary>
        private void userProfileCallback(CancellationToken cancellation)
        {

            try
            {
                if (cancellation.IsCancellationRequested) {
                    return;
                }

                // The waiter is stored before the engine call and removed right after the wait,
                // whatever its outcome. The map therefore holds only requests still in flight.
                var profileWaiter = new ResponseWaiter<UserProfileInfo>(Interlocked.Increment(ref this.lastRequestId));
                this._responseWaiters[profileWaiter.RequestId] = profileWaiter;
                this.garmevioEngine.getUserProfile(ConnectionId.TradingSystem, profileWaiter.RequestId);

                var accountReceived = profileWaiter.WaitForResponse(TimeSpan.FromSeconds(15), cancellation);
                this._responseWaiters.TryRemove(profileWaiter.RequestId, out _);
                // On timeout or cancellation, userProfileInfo keeps its previous value and no
                // account messages are sent.
                if (!accountReceived)
                {
                     return;
                }
                this.userProfileInfo = profileWaiter.Response;

                foreach (AccountInfo account in this._accountsMap.Values)
                {
                    // Unless includeInactiveAccounts is set, accounts whose RmsInfo status does
                    // not match n.쓢쓘() are skipped. An account without RmsInfo yields a null
                    // status in this comparison.
                    if (!this.includeInactiveAccounts)
                    {
                        if ( account.RmsInfo?.Status != n.쓢쓘()) {
                            continue;
                        }
                    }
                    var messageAccount = this.CreateMessageAccount(account);
                    this.PushMessage(messageAccount);
                }

            }
            catch (Exception e)
            {
                // Any exception is logged and swallowed, so callers get no failure signal from
                // this method.
                Core.Instance.Loggers.Log(e);
            }



        }
        /// <summary>
        /// Registers the account for four engine update streams: brackets, orders, P&amp;L and
        /// auto-liquidation.
        /// </summary>
        private void subscribeToAccountUpdates(AccountInfo account)
        {
            this.garmevioEngine.subscribeBracket(account);
            this.garmevioEngine.subscribeOrder(account);
            this.garmevioEngine.subscribePnl(account);
            this.garmevioEngine.subscribeAutoLiquidate(account);

        }
        /// <summary>
        /// Replays open orders account by account, each with its own 15-second wait.
        /// </summary>
        public override IList<MessageOpenOrder> GetPendingOrders(CancellationToken token)
        {
            var messages = new List<MessageOpenOrder>();

            foreach (var account in this._accountsMap.Values)
            {
                var waiter = new ResponseWaiter<OrderReplayInfo>(Interlocked.Increment(ref this.lastRequestId));
                this._responseWaiters[waiter.RequestId] = waiter;

                this.garmevioEngine.replayOpenOrders(account, waiter.RequestId);

                var receivedOrderReplayData = waiter.WaitForResponse(TimeSpan.FromSeconds(15), token);
                this._responseWaiters.TryRemove(waiter.RequestId, out _);
                // A timeout or null response for one account ends the whole method. The caller
                // gets the orders gathered from earlier accounts, and later accounts are not
                // queried.
                if (!receivedOrderReplayData)
                {
                    return messages;
                }

                if (waiter.Response == null)
                {
                    return messages;
                }
                foreach (var orderInfo in waiter.Response.Orders)
                {
                    var message = new MessageOpenOrder(this.GetHistorySymbol(orderInfo.Symbol, orderInfo.Exchange));
                    // Looks up the bracket for this order. A found bracket is cached in
                    // _bracketsMap by its order number before the message is filled, so later
                    // bracket work can find it.
                    var bracket = this.GetBracketFromOrder(orderInfo.OrderNum, orderInfo.Account);
                    if (bracket != null)
                    {
                        this._bracketsMap[bracket.OrderNum] = bracket;
                    }
                    this.FillOrder(message, orderInfo, bracket);
                    messages.Add(message);
                }
            }
            return messages;
        }


        /// <summary>
        /// Replays P&amp;L per account and turns every non-flat symbol row into an open-position
        /// message. Timeouts and null responses end the loop early, the same way as in
        /// GetPendingOrders.
        /// </summary>
        public override IList<MessageOpenPosition> GetPositions(CancellationToken token)
        {
            var messages = new List<MessageOpenPosition>();
            foreach (var account in this._accountsMap.Values)
            {
                var waiter = new ResponseWaiter<PnlReplayInfo>(Interlocked.Increment(ref this.lastRequestId));
                this._responseWaiters[waiter.RequestId] = waiter;

                this.garmevioEngine.replayPnl(account, waiter.RequestId);

                bool receivedOrderReplayData = waiter.WaitForResponse(TimeSpan.FromSeconds(15), token);
                this._responseWaiters.TryRemove(waiter.RequestId, out _);
                if (!receivedOrderReplayData)
                {
                    return messages;
                }
                if (waiter.Response == null)
                {
                    return messages;
                }
                foreach (var pnlInfo in waiter.Response.PnlInfoList)
                {
                    // A row with no symbol carries account-level figures. It is handed to
                    // pnlCallbak, which pushes an account update instead of a position.
                    if (string.IsNullOrEmpty(pnlInfo.Symbol))
                    {
                        this.pnlCallbak(pnlInfo);
                        continue;
                    }
                    // Rows without a position, with a zero position or without an average fill
                    // price are skipped, because no open price could be reported for them.
                    if (!pnlInfo.Position.Use || pnlInfo.Position.Value == 0 || !pnlInfo.AvgOpenFillPrice.Use)
                    {
                        continue;
                    }
                    var fullSymbol = this.GetHistorySymbol(pnlInfo.Symbol, pnlInfo.Exchange);
                    var positionId = this.GetPositionId(fullSymbol, pnlInfo.Account.AccountId);
                    // Caches the raw P&L row under the same id used in the position message.
                    this._pnlMap[positionId] = pnlInfo;

                    // Keeps the signed quantity, while the message carries its absolute value plus
                    // a side. For example, a position of -2 is stored as -2 and reported as
                    // quantity 2 on the Sell side.
                    this.signedPositionQuantities[positionId] = pnlInfo.Position.Value;
                    var message = new MessageOpenPosition(fullSymbol)
                    {
                        AccountId = pnlInfo.Account.AccountId,
                        Quantity = Math.Abs(pnlInfo.Position.Value),
                        Side = pnlInfo.Position.Value > 0 ? Side.Buy : Side.Sell,
                        OpenPrice = pnlInfo.AvgOpenFillPrice.Value,
                        PositionId = positionId,
                    };
                    messages.Add(message);
                }
            }
            return messages;
        }

        #endregion
        /// <summary>
        /// Submits a plain or bracket order and blocks up to 30 seconds for the engine's reply. On
        /// success, the response string becomes the result's payload.
        /// </summary>
        public override TradingOperationResult PlaceOrder(PlaceOrderRequestParameters parameters)
        {
            var submitWaiter = new ResponseWaiter<string>(Interlocked.Increment(ref this.lastRequestId));
            OrderParams orderParams;
            try
            {
                // The request id is passed into the order parameters so the reply can be paired
                // with this waiter. If building the parameters throws, the exception text is
                // returned before any waiter is registered.
                orderParams = this.MakeOrderParams(parameters, submitWaiter.RequestId);
            }
            catch (Exception exception)
            {
                return TradingOperationResult.CreateError(parameters.RequestId, exception.Message);
            }

            this._responseWaiters[submitWaiter.RequestId] = submitWaiter;
            // Any take-profit or stop-loss item turns the order into a bracket order.
            if (parameters.TakeProfitItems.Any() || parameters.StopLossItems.Any())
            {
                var targets = new List<BracketTier>();
                long targetQuantity = 0;
                foreach (var target in parameters.TakeProfitItems)
                {
                    var bracketTier = new BracketTier
                    {
                        Qty = (int)(double.IsNaN(target.Quantity) ? parameters.Quantity : target.Quantity),
                        Ticks = (int)target.Price,
                    };
                    targets.Add(bracketTier);
                    targetQuantity += bracketTier.Qty;
                    
                }
                var stops = new List<BracketTier>();
                bool isTrailing = false;
                long stopQuantity = 0;
                foreach (var stop in parameters.StopLossItems)
                {
                    var bracketTier = new BracketTier
                    {
                        Qty = (int)(double.IsNaN(stop.Quantity) ? parameters.Quantity : stop.Quantity),
                        Ticks = (int)stop.Price
                    };
                    stops.Add(bracketTier);
                    stopQuantity += bracketTier.Qty;
                    // One trailing stop item is enough to mark the whole bracket as trailing.
                    isTrailing = isTrailing || stop.IsTrailing;
                }
                // The tier quantities on each side must add up exactly to the order quantity. For
                // example, an order of 3 with two NaN-quantity targets sums to 6 and is rejected.
                // The waiter is removed on this path because it was already registered.
                if (targetQuantity > 0 && parameters.Quantity != targetQuantity)
                {
                    this._responseWaiters.TryRemove(submitWaiter.RequestId, out _);
                    var errorMessage = n.쓀쓷();
                    return TradingOperationResult.CreateError(parameters.RequestId, errorMessage);
                }
                if (stopQuantity > 0 && parameters.Quantity != stopQuantity)
                {
                    this._responseWaiters.TryRemove(submitWaiter.RequestId, out _);
                    var errorMessage = n.쓀쓷();
                    return TradingOperationResult.CreateError(parameters.RequestId, errorMessage);

                }
                // Despite its name, this holds the bracket type constant chosen from which tier
                // lists are non-empty.
                var tickSize = String.Empty;
                if (targets.Any() && stops.Any())
                {
                    tickSize = Constants.BRACKET_TYPE_TARGET_AND_STOP;
                }
                else if (targets.Any())
                {
                    tickSize = Constants.BRACKET_TYPE_TARGET_ONLY;
                }
                else if (stops.Any())
                {
                    tickSize = Constants.BRACKET_TYPE_STOP_ONLY;
                }
                var bracketParams = new BracketParams
                {
                    BracketType = tickSize,
                    OrderOperationType = Constants.ORDER_OPERATION_TYPE_FCA,
                    TrailingStop = isTrailing,
                    TrailByPriceId = Constants.PRICE_ID_TRADE
                };

                bracketParams.Targets.AddRange(targets);
                bracketParams.Stops.AddRange(stops);

                var bracketParametersString = n.쓀쓵() + orderParams.toString();
                this.log(bracketParametersString, n.쓀쒐());
                // Engine sends are made while holding callbackLock.
                lock (this.callbackLock)
                {
                    this.garmevioEngine.sendBracketOrder(orderParams, bracketParams);
                }
            }
            else
            {
                var orderParametersString = n.쓀쓑() + orderParams.toString();
                this.log(orderParametersString, n.쓀쒐());
                // Plain orders go out as a single-item read-only list.
                var orderParamterAsList = new List<OrderParams>(1) { orderParams }.AsReadOnly();
                lock (this.callbackLock) {
                    this.garmevioEngine.sendOrderList(orderParamterAsList);
                }
            }
            var submitBracketReceived = submitWaiter.WaitForResponse(TimeSpan.FromSeconds(30), parameters.CancellationToken);
            this._responseWaiters.TryRemove(submitWaiter.RequestId, out _);

            // A timeout, a cancellation or a null reply all produce the same error. Both the flag
            // and the response are logged first.
            if (!submitBracketReceived || submitWaiter.Response == null)
            {

                string responseLog = $"{n.쓀쒢()}{submitBracketReceived}{n.쓀쓡()}{submitWaiter.Response}{n.쓀쓒()}";
                this.log(responseLog, n.쓀쒐());
                return TradingOperationResult.CreateError(parameters.RequestId, n.쓀쓹());
            }
            else
            {
                string responseLog = $"{n.쓀쓪()}{submitBracketReceived}{n.쓀쓡()}{submitWaiter.Response}";
                this.log(responseLog, n.쓀쒐());
                return TradingOperationResult.CreateSuccess(parameters.RequestId, submitWaiter.Response);
            }
        }

    }
}
