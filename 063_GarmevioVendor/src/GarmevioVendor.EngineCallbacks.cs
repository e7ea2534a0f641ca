/*
 * Translates callbacks from the com.omnesys rapi engine into trading-platform messages and into
 * replies for pending requests. Request-style callbacks (bars, trade history, accounts, trade
 * routes, order replays) find a waiter in _responseWaiters by context. Row callbacks append to the
 * waiter's list, and the matching replay or list callback sets isFinish, so a request is complete
 * only after its completion callback arrives. Live callbacks build Quote, Last, DayBar,
 * Level2Quote and DOMQuote messages and pass them to PushMessage. The shared maps _quoteMap,
 * SnapshotReceived, _admQuotesFields and dboSymbol link the top-of-book, aggregated-book and
 * per-order-book paths. Per-order updates that arrive before the book rebuild are queued and
 * replayed once DboBookRebuildInfo arrives.
 */
using com.omnesys.omne.om;
using GarmevioVendor.Properties;
using com.omnesys.rapi;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Storage.InMemory;

namespace GarmevioVendor
{
    public sealed partial class GarmevioVendor : Vendor
    {
        #region Handlers



        //bar
        private void Handle(BarInfo t)
        {
            // A bar row is matched to its pending history request by the engine context. Rows with
            // an unknown context, or whose waiter expects another result type, are dropped. Rows
            // are only appended here; the request is closed by the BarReplayInfo handler.
            if (_responseWaiters.TryGetValue(t.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<List<BarInfo>> resp)
                {
                    resp.Response.Add(t);
                }
            }

        }

        /// <summary>
        /// Ends a bar history reply. isFinish is set even when RpCode is non-zero, so the waiter
        /// gets whatever rows arrived (possibly none); the error is only logged.
        /// </summary>
        private void Handle(BarReplayInfo t)
        {
            if (_responseWaiters.TryGetValue(t.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<List<BarInfo>> resp)
                {
                    if (t.RpCode != 0)
                    {
                        Core.Instance.Loggers.Log(Resources.ErrorHistoryRequest() + OMErrors.OMgetErrorDesc(t.RpCode), LoggingLevel.Error);
                    }

                    resp.isFinish = true;
                }
            }
        }


        //trade
        private void Handle(TradeInfo t)
        {
            // Image and Update are live data for a subscribed symbol, Replay is a history row, and
            // Undefined and any other type are ignored.
            switch (t.CallbackType)
            {
                case CallbackType.Image:
                    {
                        var symbol = ToTerminalSymbol(t.Symbol, t.Exchange);

                        // Drops trades for symbols that are not subscribed. It also drops trades
                        // whose context differs from the current subscription, such as late ticks
                        // from an earlier subscription.
                        if (!_subscriptionMap.TryGetValue(symbol, out var subInfo) || subInfo.Context != t.Context)
                        {
                            return;
                        }

                        if (double.IsNaN(t.Price))
                        {
                            return;
                        }

                        // A trade image becomes a DayBar with last price and size. The time is
                        // Ssboe seconds since the Unix epoch plus Usecs microseconds, in UTC.
                        PushMessage(new TradingPlatform.BusinessLayer.DayBar(symbol, DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs)) { Last = t.Price, LastSize = t.Size });
                    }

                    break;
                case CallbackType.Update:
                    {
                        var symbol = ToTerminalSymbol(t.Symbol, t.Exchange);

                        if (!_subscriptionMap.TryGetValue(symbol, out var subInfo) || subInfo.Context != t.Context)
                        {
                            return;
                        }

                        if (double.IsNaN(t.Price))
                        {
                            return;
                        }

                        long tradeTicks = DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs).Ticks;

                        // Keeps each symbol's trade timestamps strictly increasing. If the
                        // previous trade was stored at tick 1000 and this one also falls at 1000
                        // (or earlier), it is stamped 1001. The adjusted value becomes the new
                        // previous value.
                        if (PreviousTradeTime.TryGetValue(symbol, out var previousTicks) && previousTicks >= tradeTicks)
                        {
                            tradeTicks = previousTicks + 1;
                        }

                        PreviousTradeTime[symbol] = tradeTicks;

                        var last = new TradingPlatform.BusinessLayer.Last(symbol, (double)(decimal)t.Price, t.Size, new DateTime(tradeTicks, DateTimeKind.Utc)) { AggressorFlag = ConvertAggressorFlag(t.AggressorSide) };

                        // Only symbols that have a storage in _lastQuotesMap keep the trade
                        // locally; the trade is pushed either way.
                        if (_lastQuotesMap.TryGetValue(symbol, out var storage))
                        {
                            storage.Put(last);
                        }

                        PushMessage(last);
                    }
                    break;
                case CallbackType.Replay:
                    // A history row is appended to the time-and-sales waiter. TradeReplayInfo
                    // closes the request.
                    if (_responseWaiters.TryGetValue(t.Context, out var waiter))
                    {
                        if (waiter is ResponseWaiter<List<TradeInfo>> resp)
                        {
                            resp.Response.Add(t);
                        }
                    }


                    break;
                case CallbackType.Undefined:
                    break;
                default:
                    break;
            }


        }


        /// <summary>
        /// Closes a time-and-sales history request the same way as bars: the error code is logged,
        /// but the waiter is still marked finished.
        /// </summary>
        private void Handle(TradeReplayInfo t)
        {
            if (_responseWaiters.TryGetValue(t.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<List<TradeInfo>> resp)
                {
                    if (t.RpCode != 0)
                    {
                        Core.Instance.Loggers.Log(Resources.ErrorTimeAndSalesHistory() + OMErrors.OMgetErrorDesc(t.RpCode), LoggingLevel.Error);
                    }

                    resp.isFinish = true;
                }
            }
        }




        //quote
        private void Handle(BidInfo t)
        {
            // A best-bid update is merged with the last stored ask for the symbol. On the first
            // bid for a symbol the ask and ask size are NaN. The stored quote is replaced with a
            // new object, not changed in place.
            string symbol = ToTerminalSymbol(t.Symbol, t.Exchange);

            _quoteMap.TryGetValue(symbol, out var quote);
            var newQuote = new TradingPlatform.BusinessLayer.Quote(symbol, t.Price, t.Size, quote?.Ask ?? double.NaN, quote?.AskSize ?? double.NaN, DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs));
            _quoteMap[symbol] = newQuote;
            PushMessage(newQuote);

            // Until an order-book snapshot has marked the symbol in SnapshotReceived, the best bid
            // is also published as one aggregated Level2 level. After that the book handlers own
            // the depth data and this is skipped.
            if (!SnapshotReceived.Contains(symbol))
            {
                var level2BidMessage = new TradingPlatform.BusinessLayer.Level2Quote(QuotePriceType.Bid, symbol, Resources.Aggregated(), newQuote.Bid, newQuote.BidSize, newQuote.Time) { NumberOrders = t.NumOrders };
                PushMessage(level2BidMessage);
            }
        }



        /// <summary>
        /// Mirror of the bid handler. It keeps the stored bid, and its bid fields are NaN if no bid
        /// has arrived yet.
        /// </summary>
        private void Handle(AskInfo t)
        {
            string symbol = ToTerminalSymbol(t.Symbol, t.Exchange);

            _quoteMap.TryGetValue(symbol, out var quote);
            var newQuote = new TradingPlatform.BusinessLayer.Quote(symbol, quote?.Bid ?? double.NaN, quote?.BidSize ?? double.NaN, t.Price, t.Size, DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs));
            _quoteMap[symbol] = newQuote;
            PushMessage(newQuote);

            if (!SnapshotReceived.Contains(symbol))
            {
                var level2BidMessage = new TradingPlatform.BusinessLayer.Level2Quote(QuotePriceType.Ask, symbol, Resources.Aggregated(), newQuote.Ask, newQuote.AskSize, newQuote.Time) { NumberOrders = t.NumOrders };
                PushMessage(level2BidMessage);
            }
        }


        /// <summary>
        /// Combined bid and ask update. It is ignored if the two parts carry different contexts.
        /// The time is the later of the two Ssboe values, with no microseconds added.
        /// </summary>
        private void Handle(BidInfo t, AskInfo a)
        {
            if (t.Context != a.Context)
            {
                return;
            }

            string symbol = ToTerminalSymbol(t.Symbol, t.Exchange);

            var newQuote = new TradingPlatform.BusinessLayer.Quote(symbol, t.Price, t.Size, a.Price, a.Size, DateTimeOffset.FromUnixTimeSeconds(Math.Max(t.Ssboe, a.Ssboe)).UtcDateTime);
            _quoteMap[symbol] = newQuote;
            PushMessage(newQuote);

            // Without a snapshot, publishes a DOM holding a single aggregated level on each side.
            if (!SnapshotReceived.Contains(symbol))
            {
                var newDomMessage = new DOMQuote(newQuote.SymbolId, newQuote.Time)
                {
                    Asks =
                    [
                        new TradingPlatform.BusinessLayer.Level2Quote(QuotePriceType.Ask, symbol, Resources.Aggregated(), newQuote.Ask, newQuote.AskSize, newQuote.Time)
                    ],
                    Bids =
                    [
                        new TradingPlatform.BusinessLayer.Level2Quote(QuotePriceType.Bid, symbol, Resources.Aggregated(), newQuote.Bid, newQuote.BidSize, newQuote.Time)
                    ]
                };


                PushMessage(newDomMessage);
            }
        }


        /// <summary>
        /// The open, high, low, close, settlement, open-interest and volume handlers each push a
        /// DayBar that sets only its own field.
        /// </summary>
        private void Handle(OpenPriceInfo t)
        {
            PushMessage(new TradingPlatform.BusinessLayer.DayBar(ToTerminalSymbol(t.Symbol, t.Exchange), DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs)) { Open = t.Price });
        }

        private void Handle(HighPriceInfo t)
        {
            PushMessage(new TradingPlatform.BusinessLayer.DayBar(ToTerminalSymbol(t.Symbol, t.Exchange), DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs)) { High = t.Price });
        }

        private void Handle(LowPriceInfo t)
        {
            PushMessage(new TradingPlatform.BusinessLayer.DayBar(ToTerminalSymbol(t.Symbol, t.Exchange), DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs)) { Low = t.Price });
        }


        /// <summary>
        /// The engine's close price is published as the previous close.
        /// </summary>
        private void Handle(ClosePriceInfo t)
        {
            PushMessage(new TradingPlatform.BusinessLayer.DayBar(ToTerminalSymbol(t.Symbol, t.Exchange), DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs)) { PreviousClose = t.Price });
        }

        private void Handle(SettlementPriceInfo t)
        {
            PushMessage(new TradingPlatform.BusinessLayer.DayBar(ToTerminalSymbol(t.Symbol, t.Exchange), DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs)) { PrevSettlementPrice = t.Price });
        }

        private void Handle(OpenInterestInfo t)
        {
            // Open interest is pushed only when QuantityFlag is set; otherwise the update is
            // ignored.
            if (!t.QuantityFlag)
            {
                return;
            }

            PushMessage(new TradingPlatform.BusinessLayer.DayBar(ToTerminalSymbol(t.Symbol, t.Exchange), DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs)) { OpenInterest = t.Quantity });
        }

        private void Handle(TradeVolumeInfo t)
        {
            PushMessage(new TradingPlatform.BusinessLayer.DayBar(ToTerminalSymbol(t.Symbol, t.Exchange), DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs)) { Volume = t.TotalVolume });
        }



        /// <summary>
        /// Full price-level book snapshot. A non-zero RpCode is logged and nothing is published.
        /// Each symbol listed under the engine symbol in _admQuotesFields is marked
        /// snapshot-received, which stops the aggregated Level2 output from the bid and ask
        /// handlers, and gets its own DOMQuote.
        /// </summary>
        private void Handle(OrderBookInfo t)
        {
            if (t.RpCode != 0)
            {
                Core.Instance.Loggers.Log(Resources.OrderBookSubscribeError() + OMErrors.OMgetErrorDesc(t.RpCode), LoggingLevel.Error);
                return;
            }

            string symbol = ToTerminalSymbol(t.Symbol, t.Exchange);

            if (_admQuotesFields.TryGetValue(symbol, out var symbols))
            {
                foreach (var s in symbols)
                {
                    SnapshotReceived.Add(s);
                    DOMQuote dom = CreateDomQuote(t, s);
                    PushMessage(dom);
                }
            }
        }


        /// <summary>
        /// Incremental price-level update, sent as one bid Level2Quote to each listed symbol.
        /// Unlike the top-of-book handler, it does not check SnapshotReceived.
        /// </summary>
        private void HandleOrderBook(BidInfo t)
        {
            string symbol = ToTerminalSymbol(t.Symbol, t.Exchange);

            DateTime lastTimeUtc = DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs);

            if (_admQuotesFields.TryGetValue(symbol, out var symbols))
            {
                foreach (var s in symbols)
                {
                    TradingPlatform.BusinessLayer.Level2Quote bidQuote = CreateBidLevel2Quote(t, s, lastTimeUtc);
                    PushMessage(bidQuote);
                }
            }
        }

        /// <summary>
        /// Ask counterpart of the price-level update above, sent to each symbol listed under the
        /// engine symbol.
        /// </summary>
        private void HandleOrderBook(AskInfo t)
        {
            string symbol = ToTerminalSymbol(t.Symbol, t.Exchange);

            DateTime lastTimeUtc = DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs);

            if (_admQuotesFields.TryGetValue(symbol, out var symbols))
            {
                foreach (var s in symbols)
                {
                    TradingPlatform.BusinessLayer.Level2Quote askQuote = CreateAskLevel2Quote(t, s, lastTimeUtc);
                    PushMessage(askQuote);
                }
            }
        }

        /// <summary>
        /// Per-order book update. Listed symbols are marked snapshot-received. If none are listed,
        /// an empty list is used, so nothing is published below, but the order state is still kept.
        /// </summary>
        private void Handle(DboInfo t)
        {
            string symbol = ToTerminalSymbol(t.Symbol, t.Exchange);

            if (_admQuotesFields.TryGetValue(symbol, out var symbols) == false)
            {
                symbols = [];
            }

            foreach (var s in symbols)
            {
                SnapshotReceived.Add(s);
            }


            var lastTimeUtc = DateTimeOffset.FromUnixTimeSeconds(t.Ssboe).UtcDateTime.AddMicroseconds(t.Usecs);
            // Only the SELL constant maps to Ask; any other side value is treated as Bid.
            var quotePriceType = t.Side == Constants.BUY_SELL_TYPE_SELL ? QuotePriceType.Ask : QuotePriceType.Bid;
            var updateInfo = t;

            try
            {
                DboData dboData = null;

                // A symbol's DboData is created the first time a per-order update for it arrives.
                if (dboSymbol.TryGetValue(symbol, out dboData) == false)
                {
                    dboSymbol[symbol] = dboData = new DboData();
                }

                // If a snapshot symbol is pending, one DOMQuote with every stored order is
                // published for it. The symbol is then cleared so this happens only once per
                // request. Priority is parsed with invariant culture and becomes 0 when parsing
                // fails.
                if (string.IsNullOrEmpty(dboData.snapshotTradingSymbol) == false)
                {
                    SnapshotReceived.Add(dboData.snapshotTradingSymbol);
                    var newDomMessage = new DOMQuote(dboData.snapshotTradingSymbol, lastTimeUtc);

                    foreach (var dbo in dboData.orders.Values)
                    {
                        var side = dbo.Side == Constants.BUY_SELL_TYPE_SELL ? QuotePriceType.Ask : QuotePriceType.Bid;
                        var time = DateTimeOffset.FromUnixTimeSeconds(dbo.Ssboe).UtcDateTime.AddMicroseconds(dbo.Usecs);

                        if(side == QuotePriceType.Bid)
                        {
                            newDomMessage.Bids.Add(new TradingPlatform.BusinessLayer.Level2Quote(side, dboData.snapshotTradingSymbol, dbo.ExchOrdId, dbo.Price, dbo.Size, time) { Closed = false, Priority = long.TryParse(dbo.Priority, CultureInfo.InvariantCulture, out var p) ? p : 0 });
                        }
                        else
                        {
                            newDomMessage.Asks.Add(new TradingPlatform.BusinessLayer.Level2Quote(side, dboData.snapshotTradingSymbol, dbo.ExchOrdId, dbo.Price, dbo.Size, time) { Closed = false, Priority = long.TryParse(dbo.Priority, CultureInfo.InvariantCulture, out var p) ? p : 0 });
                        }
                    }

                    PushMessage(newDomMessage);
                    dboData.snapshotTradingSymbol = null;
                }

                // After the rebuild, Edit adds a new order, Delete removes one and publishes it
                // with Closed set, and Modify replaces one. An Edit for an existing id, or a
                // Delete or Modify for an unknown id, is logged and nothing is published. Other
                // update types are ignored.
                if (dboData.startedReceivingSnapshot)
                {
                    if (updateInfo.DboUpdateType == DboUpdateType.Edit)
                    {
                        if (dboData.orders.ContainsKey(updateInfo.ExchOrdId))
                        {
                            Core.Instance.Loggers.Log(Resources.DboEditError(), LoggingLevel.Error);
                        }
                        else
                        {
                            dboData.orders.Add(updateInfo.ExchOrdId, updateInfo);

                            foreach (var s in symbols)
                            {
                                PushMessage(new TradingPlatform.BusinessLayer.Level2Quote(quotePriceType, s, t.ExchOrdId, t.Price, t.Size, lastTimeUtc) { Closed = false, Priority = long.TryParse(t.Priority, CultureInfo.InvariantCulture, out var p) ? p : 0 });
                            }
                        }
                    }
                    else if (updateInfo.DboUpdateType == DboUpdateType.Delete)
                    {

                        if (!dboData.orders.ContainsKey(updateInfo.ExchOrdId))
                        {
                            Core.Instance.Loggers.Log(Resources.DboDeleteError(), LoggingLevel.Error);
                        }
                        else
                        {
                            dboData.orders.Remove(updateInfo.ExchOrdId);

                            foreach (var s in symbols)
                            {
                                PushMessage(new TradingPlatform.BusinessLayer.Level2Quote(quotePriceType, s, t.ExchOrdId, t.Price, t.Size, lastTimeUtc) { Closed = true });
                            }
                        }
                    }
                    else if (updateInfo.DboUpdateType == DboUpdateType.Modify)
                    {
                        if (!dboData.orders.ContainsKey(updateInfo.ExchOrdId))
                        {
                            Core.Instance.Loggers.Log(Resources.DboModifyError(), LoggingLevel.Error);
                        }
                        else
                        {
                            // Replaces the stored entry with the latest update for the same
                            // exchange order id.
                            dboData.orders.Remove(updateInfo.ExchOrdId);
                            dboData.orders.Add(updateInfo.ExchOrdId, updateInfo);

                            foreach (var s in symbols)
                            {
                                PushMessage(new TradingPlatform.BusinessLayer.Level2Quote(quotePriceType, s, t.ExchOrdId, t.Price, t.Size, lastTimeUtc) { Closed = false, Priority = long.TryParse(t.Priority, CultureInfo.InvariantCulture, out var p) ? p : 0 });
                            }
                        }
                    }
                }
                else
                {
                    // Before the rebuild, Update callbacks are queued for replay. Any other
                    // callback type is added to the stored orders at once, and a duplicate id is
                    // logged and skipped.
                    if (updateInfo.CallbackType == CallbackType.Update)
                    {
                        dboData.bufferDbo.Enqueue(updateInfo);
                    }
                    else
                    {

                        if (dboData.orders.ContainsKey(updateInfo.ExchOrdId))
                        {
                            Core.Instance.Loggers.Log(Resources.DboNewOrderError(), LoggingLevel.Error);
                        }
                        else
                        {
                            dboData.orders.Add(updateInfo.ExchOrdId, updateInfo);

                            foreach (var s in symbols)
                            {
                                PushMessage(new TradingPlatform.BusinessLayer.Level2Quote(quotePriceType, s, t.ExchOrdId, t.Price, t.Size, lastTimeUtc) { Closed = false, Priority = long.TryParse(t.Priority, CultureInfo.InvariantCulture, out var p) ? p : 0 });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere in the per-order path is logged and not rethrown, so one
                // bad update does not escape the callback.
                Core.Instance.Loggers.Log(ex, Resources.DboError(), LoggingLevel.Error);
            }
        }



        /// <summary>
        /// Marks the end of the per-order book rebuild. A non-zero RpCode is logged and the queued
        /// updates are left in place. Otherwise each listed symbol is marked snapshot-received, and
        /// its aggregated bid and ask levels are closed with NaN values at the current time.
        /// </summary>
        private void Handle(DboBookRebuildInfo t)
        {
            if (t.RpCode != 0)
            {
                Core.Instance.Loggers.Log(Resources.OrderBookSubscribeError() + OMErrors.OMgetErrorDesc(t.RpCode), LoggingLevel.Error);
                return;
            }

            string symbol = ToTerminalSymbol(t.Symbol, t.Exchange);
            if (_admQuotesFields.TryGetValue(symbol, out var symbols))
            {
                foreach (var s in symbols)
                {
                    SnapshotReceived.Add(s);
                    PushMessage(new TradingPlatform.BusinessLayer.Level2Quote(QuotePriceType.Ask, s, Resources.Aggregated(), double.NaN, double.NaN, Core.Instance.TimeUtils.DateTimeUtcNow) { Closed = true });
                    PushMessage(new TradingPlatform.BusinessLayer.Level2Quote(QuotePriceType.Bid, s, Resources.Aggregated(), double.NaN, double.NaN, Core.Instance.TimeUtils.DateTimeUtcNow) { Closed = true });
                }
            }


            // If no per-order update has arrived yet, no DboData exists, so nothing is flagged
            // here and later updates are still queued.
            if (dboSymbol.TryGetValue(symbol, out var dboData))
            {
                var bufferLength = dboData.bufferDbo.Count;

                // The flag must be set before the queue is drained. Otherwise each replayed update
                // would take the buffering branch again, be re-enqueued, and the loop would never
                // end.
                dboData.startedReceivingSnapshot = true;

                if (bufferLength > 0)
                {
                    while (dboData.bufferDbo.Count > 0)
                    {
                        var update = dboData.bufferDbo.Dequeue();
                        Handle(update);
                    }

                    dboData.bufferDbo.Clear();
                }
            }

        }

        //order/account
        private void Handle(AccountListInfo t)
        {
            // The account list reply uses a fixed context from resources instead of the callback's
            // context.
            if (_responseWaiters.TryGetValue(Resources.AccountsRequestContext(), out var waiter))
            {
                if (waiter is ResponseWaiter<AccountListInfo> resp)
                {
                    resp.Response = t;
                    resp.isFinish = true;
                }
            }
        }

        private void Handle(AccountUpdateInfo t)
        {
            // Removal of the account from the user shows a refusal ticket and sets
            // _userStateAccountRemoved. It returns without touching the accounts map.
            if (t.Action == Constants.REMOVE_ACCOUNT_FROM_USER)
            {
                var message = Resources.AccountWasRemovedFromUser();
                Core.Instance.Loggers.Log(message, LoggingLevel.Trading);
                PushMessage(MessageDealTicket.CreateRefuseDealTicket(message));

                _userStateAccountRemoved = true;

                return;
            }

            // Unless _EnableAllAccounts is set, only accounts whose RmsInfo status equals the
            // active value are kept. An account with null RmsInfo is filtered out.
            if (!_EnableAllAccounts)
            {
                if (t.Account.RmsInfo?.Status != Resources.ActiveAccount())
                {
                    return;
                }
            }

            // On the first sighting of an account id, the add is logged and per-order market data
            // is requested for that account. A repeat only overwrites the stored account. The
            // account message is pushed in both cases.
            if (accounts.TryAdd(t.Account.AccountId, t.Account))
            {
                Core.Instance.Loggers.Log(Resources.AccountWasAdded() + t.Account.AccountId + Resources.With() + t.Account.AccountName, LoggingLevel.Trading);
                SendRequestMarketDataUpdateByOrder(t.Account);
            }
            else
            {
                accounts[t.Account.AccountId] = t.Account;

            }
            PushMessage(ConvertAccountToAccountMessage(t.Account));
        }


        /// <summary>
        /// The trade route list reply completes its waiter by context and hands over the whole
        /// callback object.
        /// </summary>
        private void Handle(TradeRouteListInfo t)
        {
            if (_responseWaiters.TryGetValue(t.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<TradeRouteListInfo> resp)
                {
                    resp.Response = t;
                    resp.isFinish = true;
                }
            }
        }




        /// <summary>
        /// The order replay is logged, then completes the waiter with the same context.
        /// </summary>
        private void Handle(OrderReplayInfo t)
        {
            WriteLog($"Callback OrderReplayInfo. Context:{t.Context}; AccountID:{t.Account?.AccountId}; OrdersCount:{t.Orders?.Count}", Resources.OrdersMomentCallback());
            if (_responseWaiters.TryGetValue(t.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<OrderReplayInfo> resp)
                {
                    resp.Response = t;
                    resp.isFinish = true;
                }
            }
        }

        /// <summary>
        /// Fill replays complete a waiter of the same type as order replays. Only the log category
        /// differs, so the caller's context decides which request is answered.
        /// </summary>
        private void OnOrderFillCallback(OrderReplayInfo t)
        {
            WriteLog($"Callback OrderFillReplayInfo. Context:{t.Context}; AccountID:{t.Account?.AccountId}; OrdersCount:{t.Orders?.Count}", Resources.OrdersFillCallback());
            if (_responseWaiters.TryGetValue(t.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<OrderReplayInfo> resp)
                {
                    resp.Response = t;
                    resp.isFinish = true;
                }
            }
        }



        /// <summary>
        /// Every line update is logged. Updates with an empty status go no further. Otherwise the
        /// latest line is stored per order number, and the bracket for that order is looked up
        /// (null when absent) and passed on.
        /// </summary>
        private void Handle(LineInfo t)
        {
            WriteLog(LineInfoFormatter.Format(t), Resources.LineInfo());

            if (string.IsNullOrEmpty(t.Status))
            {
                return;
            }

            _linesMap[t.OrderNum] = t;
            _bracketsMap.TryGetValue(t.OrderNum, out var bracket);
            HandleLineInfo(t, bracket);
        }



        /// <summary>
        /// A failed order is logged with its quantities, and the engine's text is shown to the user
        /// as a refusal ticket.
        /// </summary>
        private void Handle(OrderFailureReport t)
        {
            WriteLog($"Callback OrderFailureReport. Context:{t.Context}; OrderNum:{t.OrderNum}; AccountID:{t.Account?.AccountId}; Symbol:{t.Symbol}; UncoveredQty:{t.FillSize}; CancelledQty:{t.CancelledSize}", Resources.NotificationFailure());
            PushMessage(MessageDealTicket.CreateRefuseDealTicket(t.Text));
        }

        #endregion


    }
}
