/*
 * Turns broker callbacks for fills, rejects, brackets, positions, replays and account risk updates
 * into platform messages. OrderFill keeps a signed net volume per position in volumesInOrders. A
 * fill that grows exposure is pushed at once with the fee as its net PnL. Any other fill is queued
 * per position under queueLock, next to the realized PnL that CMEPosition queues when a broker
 * position shrinks or flips, and both paths then call SendUpdatedPnl. Replay callbacks complete a
 * pending ResponseWaiter found by request context, setting Response before isFinish.
 */
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Text.Json;
using com.omnesys.rapi;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace GarmevioVendor;

public sealed partial class GarmevioVendor : Vendor
{
    private class DboFifoQueueInfo
    {
        public bool marginInfoReceived;
        public string tickerCode;
        public Queue<DboInfo> pendingTrades = new();
        public Dictionary<string, DboInfo> memo = new Dictionary<string, DboInfo>();

    }

    /// <summary>
    /// Recomputes net volume, fee and open/close state from a single fill; the position message at
    /// the end always reflects the running net volume, not the broker's reported position.
    /// </summary>
    private void OrderFill(OrderFillReport t)
    {
        Log($"{Constants.Context}: {t.Context}, {Constants.OrderNum}: {t.OrderNum}, {Constants.Account}: {t.Account?.AccountId}, {Constants.Symbol}: {t.Symbol}, {Constants.Size}: {t.FillSize}", nameof(OrderFill));
        MessageTrade msg = GetMessage(t);
        bool zeroCross = false;
        long currValue = 0;
        volumesInOrders.TryGetValue(msg.PositionId, out currValue);                          // volumesInOrders keeps stacks side and quantity
        // Buys add and sells subtract, e.g. current +3 with a sell fill of 5 gives -2.
        long newValue = currValue + ((msg.Side == Side.Buy ? 1 : -1) * t.FillSize);
        // The flag means absolute exposure grew: +2 then buy 3 gives 5 (true), +3 then sell 5
        // gives -2 (false, 2 < 3), +1 then sell 5 gives -4 (true, although the side flipped).
        if (Math.Abs(newValue) > Math.Abs(currValue)) { zeroCross = true; }
        
        // The volume is stored before the symbol and account lookups, so it still updates when
        // either lookup fails and the method returns early.
        volumesInOrders[msg.PositionId] = newValue;                                          // after process previous netPnl and quantity, new data storing here
        if (!symbols.TryGetValue(msg.SymbolId, out var refDataInfo))
        {
            return;
        }

        if (!accounts.TryGetValue(msg.AccountId, out var account))
        {
            return;
        }

        // Fee precedence: the product's commission rate from openPositions in symbol currency,
        // else the account default commission in account currency, else zero; a NaN rate counts as
        // unset.
        if (openPositions.TryGetValue(msg.AccountId, out var accPrices) && accPrices.TryGetValue(refDataInfo.ProductCode, out var priceInfo) && !double.IsNaN(priceInfo.CommissionFillRate))
        {
            msg.Fee = new PnLItem { AssetID = refDataInfo.Currency, Value = priceInfo.CommissionFillRate * msg.Quantity };
        }
        else if (!double.IsNaN(account.RmsInfo.DefaultCommission))
        {
            msg.Fee = new PnLItem { AssetID = account.RmsInfo.Currency, Value = account.RmsInfo.DefaultCommission * msg.Quantity };
        }
        else
        {
            msg.Fee = new PnLItem { AssetID = refDataInfo.Currency, Value = 0 };
        }

        if (zeroCross)
        {
            // When exposure grows no PnL is realized, so net PnL is only the negative fee.
            msg.NetPnl = new PnLItem { AssetID = msg.Fee.AssetID, Value = -msg.Fee.Value };
        }

        if (zeroCross)
        {
            PushMessage(msg); // position increased -> push trade -> netpnl = 0 - commission
        }
        else
        {
            // Fills that reduce exposure wait in a per-position queue so SendUpdatedPnl can pair
            // them with realized PnL that CMEPosition enqueues.
            lock (queueLock)
            {
                if (!_tradeUpdateQueue.TryGetValue(msg.PositionId, out Queue<MessageTrade> tradeQueue))
                {
                    _tradeUpdateQueue[msg.PositionId] = tradeQueue = [];
                }

                tradeQueue.Enqueue(msg);
            }

            this.SendUpdatedPnl(msg.PositionId); // position could be closed, even though zeroCross == false. This is for to send pnl if it is closed.
        }

        if (newValue != 0)
        {
            // The open price falls back to this fill's price unless a stored broker position
            // carries an average open fill price.
            double price = msg.Price;
            if (positions.TryGetValue(msg.PositionId, out PnlInfo positionData))
            {
                if (positionData.Position.Use)
                {
                    if (positionData.AvgOpenFillPrice.Use)
                    {
                        price = positionData.AvgOpenFillPrice.Value;
                    }
                }
            }

            var positionMsg = new MessageOpenPosition(msg.SymbolId)
            {
                AccountId = msg.AccountId,
                PositionId = msg.PositionId,
                Quantity = Math.Abs(newValue),
                Side = newValue > 0 ? Side.Buy : Side.Sell,
                OpenPrice = price
            };

            PushMessage(positionMsg);
        }
        else
        {
            // A net volume of exactly zero closes the position instead of sending an open position
            // message.
            PushMessage(new MessageClosePosition { PositionId = msg.PositionId });
        }
    }
    private void OrderReject(OrderRejectReport t)
    {
        Log($"{Constants.Context}: {t.Context}, {Constants.OrderNum}: {t.OrderNum}, {Constants.Account}: {t.Account?.AccountId}, {Constants.Symbol}: {t.Symbol}, {Constants.Size}: {t.RejectedSize}", nameof(OrderReject));
        // The waiter receives the order number of the rejected request; a refuse ticket with the
        // broker's text is pushed whether or not a waiter matched.
        if (t.Context is not null && _responseWaiters.TryGetValue(t.Context, out var waiterObj))
        {
            if (waiterObj is ResponseWaiter<string> waiter)
            {
                waiter.Response = t.OrderNum;
                waiter.isFinish = true;
            }
        }

        PushMessage(MessageDealTicket.CreateRefuseDealTicket(t.Text));
    }

    private void BracketReplay(BracketReplayInfo t)
    {
        Log($"{Constants.Context}: {t.Context}, {Constants.Account}: {t.Account?.AccountId}, {Constants.Count}: {t.Brackets?.Count}", nameof(BracketReplay));
        if (_responseWaiters.TryGetValue(t.Context, out var waiterObj))
        {
            if (waiterObj is ResponseWaiter<Collection<BracketInfo>> waiter)
            {
                waiter.Response = t.Brackets;
                waiter.isFinish = true;
            }
        }
    }

    private void Bracket(BracketInfo t)
    {
        Log($"{Constants.BracketReceived}, {Constants.OrderNum}: {t.OrderNum}, {Constants.Account}: {t.Account?.AccountId}", nameof(Bracket));
        // The first report for an order number is stored as received; later ones append only stops
        // and targets with non-zero quantity to that stored entry.
        if (_bracketsMap.TryGetValue(t.OrderNum, out var previousTicker))
        {
            previousTicker.Stops.AddRange(t.Stops.Where(x => x.Qty != 0));
            previousTicker.Targets.AddRange(t.Targets.Where(x => x.Qty != 0));
        }
        else
        {
            _bracketsMap[t.OrderNum] = t;
        }
        
        // If a chart line is registered for this order, it is refreshed with the newly received
        // report rather than the merged one.
        if (_linesMap.TryGetValue(t.OrderNum, out var lineInfo))
        {
            SendUpdated(lineInfo, t);
        }
    }

    /// <summary>
    /// Applies broker position snapshots, turning decreases in size or side flips into realized PnL
    /// entries, and republishes open positions; exceptions are logged and not rethrown.
    /// </summary>
    private void CMEPosition(PnlInfo t)
    {
        try
        {
            // A report without a symbol is treated as portfolio-level and handed to
            // PortfolioPosition.
            if (string.IsNullOrEmpty(t.Symbol))
            {
                PortfolioPosition(t);
                return;
            }

            Core.Instance.Loggers.Log($"position, Symbol: {t.Symbol}, Account: {t.Account.AccountId}, Position: {(t.Position.Use ? (object)t.Position.Value : "NULL")}, AvgOpenFillPrice: {(t.AvgOpenFillPrice.Use ? (object)t.AvgOpenFillPrice.Value : "NULL")}");

            var symbolId = GetSymbolId(t.Symbol, t.Exchange);
            var positionId = GetPositionId(symbolId, t.Account.AccountId);

            if (positions.TryGetValue(positionId, out var prevPosition) && symbols.TryGetValue(symbolId, out var symbol))
            {   
                // Seconds since epoch plus microseconds are converted to ticks; a snapshot not
                // strictly newer than the stored one, including an exact duplicate, is dropped.
                var currTime = DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs).Ticks;
                var prevTime = DateTimeOffset.FromUnixTimeSeconds(prevPosition.Ssboe).UtcDateTime.AddMicroseconds(prevPosition.Usecs).Ticks;
                
                if (currTime <= prevTime) // check recency
                {
                    Log("Ignore an older message");
                    return;
                }

                var currQuantity = Math.Abs(t.Position.Use ? t.Position.Value : 0);
                var prevQuantity = Math.Abs(prevPosition.Position.Use ? prevPosition.Position.Value : 0);

                // Catches an exact flip with equal size, e.g. +2 to -2, which the quantity
                // comparison alone would miss.
                var sideChanged = t.Position.Use && t.Position.Value != 0 && prevPosition.Position.Use &&
                                  prevPosition.Position.Value != 0 && t.Position.Value * -1 == prevPosition.Position.Value;
                
                if (currQuantity < prevQuantity || sideChanged )
                {
                    // ClosedPnl is cumulative, so the realized part is the difference, e.g.
                    // previous 100 and current 140 enqueue 40; a missing value counts as 0.
                    var currPnl = t.ClosedPnl.Use ? t.ClosedPnl.Value : 0;
                    var prevPnl = prevPosition.ClosedPnl.Use ? prevPosition.ClosedPnl.Value : 0;
                    lock (queueLock)
                    {
                        if (!_openPnlUpdateQueue.TryGetValue(positionId, out Queue<PnLItem> rPnL))
                        {
                            _openPnlUpdateQueue[positionId] = rPnL = [];
                        }

                        rPnL.Enqueue(new PnLItem {AssetID = symbol.Currency, Value = currPnl - prevPnl});
                    }
                    
                    SendUpdatedPnl(positionId);
                }
            }

            // Stored even when there was no previous snapshot, becoming the baseline for the next
            // recency and PnL comparison.
            positions[positionId] = t;

            if (t.Position.Use)
            {
                // Quantity and side come from the fill-tracked net volume and only the price from
                // the broker, and nothing is sent while that volume is zero or unknown.
                if (t.AvgOpenFillPrice.Use && volumesInOrders.TryGetValue(positionId, out long volume) && volume != 0)
                {
                    var msg = new MessageOpenPosition(symbolId)
                    {
                        AccountId = t.Account.AccountId,
                        PositionId = positionId,
                        Quantity = Math.Abs(volume),
                        Side = volume > 0 ? Side.Buy : Side.Sell,
                        OpenPrice = t.AvgOpenFillPrice.Value
                    };

                    PushMessage(msg);
                }
            }
        }
        catch (Exception ex)
        {
            Core.Instance.Loggers.Log(ex, "", LoggingLevel.Error);
        }
    }

    private void PortfolioPosition(string symbolId, string accountId, string positionId, double pnl)
    {
    }
    /// <summary>
    /// Completes the waiter for a PnL replay request when the context matches a waiter of that
    /// response type.
    /// </summary>
    private void PortfolioPosition(PnlReplayInfo t)
    {
        if (_responseWaiters.TryGetValue(t.Context, out var waiterObj))
        {
            if (waiterObj is ResponseWaiter<PnlReplayInfo> waiter)
            {
                waiter.Response = t;
                waiter.isFinish = true;
            }
        }
    }

    /// <summary>
    /// Completes the matching execution replay waiter; a context with a waiter of another type is
    /// ignored.
    /// </summary>
    private void ExecutionReplay(ExecutionReplayInfo t)
    {
        Log($"{Constants.Context}: {t.Context}, {Constants.Account}: {t.Account?.AccountId}, {Constants.Count}: {t.Executions?.Count}", nameof(ExecutionReplay));
        if (_responseWaiters.TryGetValue(t.Context, out var waiterObj))
        {
            if (waiterObj is ResponseWaiter<ExecutionReplayInfo> waiter)
            {
                waiter.Response = t;
                waiter.isFinish = true;
            }
        }
    }

    /// <summary>
    /// Stores the auto-liquidate settings on a known account and republishes that account; reports
    /// for unknown accounts are dropped.
    /// </summary>
    private void AutoLiquidate(AutoLiquidateInfo t)
    {
        if (!accounts.TryGetValue(t.Account.AccountId, out var accountData))
        {
            return;
        }

        accountData.AutoLiquidateInfo = t;

        var accountMsg = GetMessage(accountData);

        PushMessage(accountMsg);
    }
    
    /// <summary>
    /// Completes the waiter for a product RMS list request, returning early if no waiter or a
    /// waiter of a different type is registered.
    /// </summary>
    private void ProductRmsList(ProductRmsListInfo t)
    {
        if (!_responseWaiters.TryGetValue(t.Context, out var waiterObj))
        {
            return;
        }

        if (waiterObj is not ResponseWaiter<ProductRmsListInfo> waiter)
        {
            return;
        }

        waiter.Response = t;
        waiter.isFinish = true;
    }
    
    /// <summary>
    /// Only OCO link requests are handled; any other parameter type is ignored.
    /// </summary>
    public override void SendCustomRequest(RequestParameters parameters)
    {
        if (parameters is LinkOCORequestParameters linkOCORequestParameters)
        {
            var accounts = linkOCORequestParameters.OrdersToLink.Select(RetrieveAccount).ToList().AsReadOnly();
            // Accounts and ids are built from the same sequence, so they stay index-aligned for
            // linkOrders.
            var ids = linkOCORequestParameters.OrdersToLink.Select(static x => x.Id).ToList().AsReadOnly();
            // Calls into the broker connection are serialized on callbackLock.
            lock (callbackLock)
                garmevioEngine.linkOrders(accounts, ids);
        }
    }

    /// <summary>
    /// Always logs to the vendor logger; when isWriteFile is set the text also goes to the core
    /// logger.
    /// </summary>
    private void LogAndWriteToFile(string t, [CallerMemberName] string? callerName = null)
    {
        if (isWriteFile)
        {
            Core.Instance.Loggers.Log(t);
        }
        Log(t, callerName);
    }
    
    /// <summary>
    /// Each entry is prefixed with the managed thread id and calling member name to follow
    /// callbacks across threads.
    /// </summary>
    private void Log(string t, [CallerMemberName] string? callerName = null)
    {
        this.logger.Log($"{Environment.CurrentManagedThreadId}, {callerName}, {t}");
        
    }

    /// <summary>
    /// Returns the text between the first two hyphens, e.g. "ab-cd-ef" gives "cd", "a-b-c-d" gives
    /// "b" and "a--b" gives an empty part; with fewer than two hyphens it returns false and part
    /// stays null.
    /// </summary>
    private static bool TryGetMiddlePart(string text, out string? part)
    {
        part = null;
        int first = text.IndexOf('-');
        if (first < 0)
        {
            return false;
        }

        int second = text.IndexOf('-', first + 1);
        if (second < 0)
        {
            return false;
        }

        part = text.Substring(first + 1, second - first - 1);
        return true;
    }

    /// <summary>
    /// Maps an order to the broker account stored under its platform account id.
    /// </summary>
    private AccountInfo RetrieveAccount(IOrder order)
    {
        return accounts[order.Account.Id];
    }
}
