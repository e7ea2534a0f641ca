/*
 * Turns order lines, bracket replies and fill reports from the rapi engine into the trading
 * platform's open-order, history, close and trade messages. PushMessageOpenOrder is the main path.
 * It finishes any response waiter tied to the line, builds a MessageOpenOrder through
 * FillMessageTPSL and the static converters, then pushes an open, close or no live message
 * depending on the converted status, and always pushes a history entry. Two maps keyed by order id
 * carry state across updates of the same order: the last non-default time in force, and the linked
 * group id. PushMessageCloseOrder drops the time-in-force entry. GetBracket blocks for a bracket
 * replay, and PushTradesAndPNL pairs queued trades with queued PnL items per account under a lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using com.omnesys.rapi;

namespace GarmevioVendor
{
    public sealed partial class GarmevioVendor : TradingPlatform.BusinessLayer.Integration.Vendor
    {
        /// <summary>
        /// Maps an order type string to a rapi price type constant by comparing it with fixed
        /// strings. Two different inputs both map to ORDER_TYPE_STOP_MARKET. Any input that matches
        /// none of them returns null, so callers must be ready for a missing price type.
        /// </summary>
        private static string ConvertOrderTypeToPriceType(string orderType)
        {
            if (orderType == a.n.쓀쒗())
            {
                return Constants.ORDER_TYPE_MARKET;
            }
            if (orderType == a.n.쓀쒳())
            {
                return Constants.ORDER_TYPE_LIMIT;
            }
            if (orderType == a.n.쓀쒴())
            {
                return Constants.ORDER_TYPE_STOP_MARKET;
            }
            if (orderType == a.n.쓀쒸())
            {
                return Constants.ORDER_TYPE_STOP_LIMIT;
            }
            if (orderType == a.n.쓀쒋())
            {
                return Constants.ORDER_TYPE_MKT_IF_TOUCHED;
            }
            if (orderType == a.n.쓀쒆())
            {
                return Constants.ORDER_TYPE_LMT_IF_TOUCHED;
            }
            if (orderType == a.n.쓀쒱())
            {
                return Constants.ORDER_TYPE_STOP_MARKET;
            }
            return null;
        }

        /// <summary>
        /// Any duration other than the four known constants, including null, becomes Default.
        /// FillMessageTPSL treats Default as "not reported" and replaces it with the value cached
        /// for that order.
        /// </summary>
        private static TradingPlatform.BusinessLayer.TimeInForce ConvertDurationTypeToTimeInForce(string duration)
        {
            if (duration == Constants.ORDER_DURATION_DAY)
            {
                return TradingPlatform.BusinessLayer.TimeInForce.Day;
            }
            if (duration == Constants.ORDER_DURATION_FOK)
            {
                return TradingPlatform.BusinessLayer.TimeInForce.FOK;
            }
            if (duration == Constants.ORDER_DURATION_GTC)
            {
                return TradingPlatform.BusinessLayer.TimeInForce.GTC;
            }
            if (duration == Constants.ORDER_DURATION_IOC)
            {
                return TradingPlatform.BusinessLayer.TimeInForce.IOC;
            }
            return TradingPlatform.BusinessLayer.TimeInForce.Default;
        }

        /// <summary>
        /// Pending, received, sent and modified line states all map to Opened, so the order stays
        /// listed while it is being processed. Only complete lines and a few failure or cancel
        /// states leave Opened.
        /// </summary>
        private static TradingPlatform.BusinessLayer.OrderStatus ConvertOrderStatus(string status, string completionReason)
        {
            if (status == Constants.LINE_STATUS_OPEN_PENDING)
            {
                return TradingPlatform.BusinessLayer.OrderStatus.Opened;
            }
            if (status == Constants.LINE_STATUS_OPEN)
            {
                return TradingPlatform.BusinessLayer.OrderStatus.Opened;
            }
            if (status == Constants.LINE_STATUS_MOD_TRIGGER_PENDING)
            {
                return TradingPlatform.BusinessLayer.OrderStatus.Opened;
            }
            if (status == Constants.LINE_STATUS_TRIGGER_PENDING)
            {
                return TradingPlatform.BusinessLayer.OrderStatus.Opened;
            }
            if (status == Constants.LINE_STATUS_PARTIAL)
            {
                return TradingPlatform.BusinessLayer.OrderStatus.PartiallyFilled;
            }
            if (status == Constants.LINE_STATUS_CANCEL_PENDING)
            {
                return TradingPlatform.BusinessLayer.OrderStatus.Opened;
            }
            // A complete line is resolved by its completion reason: cancel gives Cancelled,
            // failure or reject gives Refused, and fill or PFBC gives Filled. An unrecognised
            // reason yields Unknown, which PushMessageOpenOrder's default branch treats as closing
            // the order.
            if (status == Constants.LINE_STATUS_COMPLETE)
            {
                if (completionReason == Constants.COMPLETION_REASON_CANCEL)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Cancelled;
                }
                if (completionReason == Constants.COMPLETION_REASON_FAILURE)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Refused;
                }
                if (completionReason == Constants.COMPLETION_REASON_FILL)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Filled;
                }
                if (completionReason == Constants.COMPLETION_REASON_PFBC)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Filled;
                }
                if (completionReason == Constants.COMPLETION_REASON_REJECT)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Refused;
                }
                return TradingPlatform.BusinessLayer.OrderStatus.Unknown;
            }
            else
            {
                if (status == Constants.LINE_STATUS_MODIFY_PENDING)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Opened;
                }
                if (status == Constants.LINE_STATUS_ORDER_SENT_TO_EXCH)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Opened;
                }
                // A cancel that has been sent to the exchange, or received by the exchange
                // gateway, is already reported as Cancelled. A cancel that is only pending or
                // received stays Opened.
                if (status == Constants.LINE_STATUS_CANCEL_SENT_TO_EXCH)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Cancelled;
                }
                if (status == Constants.LINE_STATUS_MODIFY_SENT_TO_EXCH)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Opened;
                }
                if (status == Constants.LINE_STATUS_ORDER_RCVD_BY_EXCH_GWAY)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Opened;
                }
                if (status == Constants.LINE_STATUS_CANCEL_RCVD_BY_EXCH_GWAY)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Cancelled;
                }
                if (status == Constants.LINE_STATUS_MODIFY_RCVD_BY_EXCH_GWAY)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Opened;
                }
                if (status == Constants.LINE_STATUS_ORDER_RECEIVED)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Opened;
                }
                if (status == Constants.LINE_STATUS_MODIFY_RECEIVED)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Opened;
                }
                if (status == Constants.LINE_STATUS_CANCEL_RECEIVED)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Opened;
                }
                // Refused here also covers failed modify and cancel requests, not only rejected
                // orders. Callers that must tell these apart have to check the raw status, as
                // PushMessageOpenOrder does.
                if (status == Constants.LINE_STATUS_MODIFY_FAILED)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Refused;
                }
                if (status == Constants.LINE_STATUS_CANCEL_FAILED)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Refused;
                }
                if (status == Constants.LINE_STATUS_MODIFIED)
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Opened;
                }
                if (status == a.n.쓀쓱())
                {
                    return TradingPlatform.BusinessLayer.OrderStatus.Refused;
                }
                // Any status not listed, including null, falls through to Unknown.
                return TradingPlatform.BusinessLayer.OrderStatus.Unknown;
            }
        }

        /// <summary>
        /// Copies a LineInfo, and an optional bracket, onto an existing MessageOpenOrder. It also
        /// reads and writes the shared time-in-force and group-id maps, so calling it has side
        /// effects even if the message is never pushed.
        /// </summary>
        private void FillMessageTPSL(TradingPlatform.BusinessLayer.Integration.MessageOpenOrder msg, LineInfo lineInfo, BracketInfo lineInfoBracket)
        {
            msg.AccountId = lineInfo.Account.AccountId;
            msg.OrderId = lineInfo.OrderNum;
            // The second argument marks the order as trailing by price id whenever TrailByPriceId
            // is nonzero.
            msg.OrderTypeId = GarmevioVendor.ConvertPriceTypeToString(lineInfo.OrderType, lineInfo.TrailByPriceId != 0);
            msg.Side = GarmevioVendor.ConvertBuySellTypeToSide(lineInfo.BuySellType);
            msg.TimeInForce = GarmevioVendor.ConvertDurationTypeToTimeInForce(lineInfo.OrderDuration);
            msg.FilledQuantity = lineInfo.Filled;
            msg.TotalQuantity = LineInfoQuantity.Total(lineInfo);
            msg.Status = GarmevioVendor.ConvertOrderStatus(lineInfo.Status, lineInfo.CompletionReason);
            msg.OriginalStatus = lineInfo.Status;
            msg.Comment = lineInfo.UserMsg;
            // UserMsg takes priority; Remarks is used only when UserMsg is null or empty.
            if (string.IsNullOrEmpty(msg.Comment) && !string.IsNullOrEmpty(lineInfo.Remarks))
            {
                msg.Comment = lineInfo.Remarks;
            }
            // The timestamp is whole seconds since the Unix epoch plus a microsecond part. For
            // example, Ssboe 60 and Usecs 500000 give one minute and half a second after the
            // epoch, in UTC.
            msg.LastUpdateTime = DateTimeOffset.FromUnixTimeSeconds((long)lineInfo.Ssboe).UtcDateTime.AddMicroseconds((double)lineInfo.Usecs);
            // The limit price is left unset when it is zero or NaN. It is also left unset for
            // stop-market orders even when PriceToFill is filled in, so only the trigger price
            // describes them.
            if (!TradingPlatform.BusinessLayer.DoubleExtensions.IsNanOrDefault(lineInfo.PriceToFill) && !(lineInfo.OrderType == Constants.ORDER_TYPE_STOP_MARKET))
            {
                msg.Price = (double)lineInfo.PriceToFill;
            }
            if (!TradingPlatform.BusinessLayer.DoubleExtensions.IsNanOrDefault(lineInfo.TriggerPrice))
            {
                msg.TriggerPrice = (double)lineInfo.TriggerPrice;
            }
            // TrailByTicks is passed on as a raw tick count, with no conversion to a price.
            if (lineInfo.TrailByTicks != 0)
            {
                msg.TrailOffset = (double)lineInfo.TrailByTicks;
            }
            // This applies to the two type ids that ConvertOrderTypeToPriceType maps to the
            // if-touched price types. The list is assigned fresh here, so this block must stay
            // ahead of the later blocks that append to it, or their items would be overwritten.
            if (msg.OrderTypeId == a.n.쓀쒋() || msg.OrderTypeId == a.n.쓀쒆())
            {
                msg.AdditionalInfoItems = new List<TradingPlatform.BusinessLayer.AdditionalInfoItem>
                {
                    new TradingPlatform.BusinessLayer.AdditionalInfoItem
                    {
                        Id = a.n.쓀쓃(),
                        NameKey = TradingPlatform.BusinessLayer.loc.key(a.n.쓀쒡()),
                        DataType = TradingPlatform.BusinessLayer.ComparingType.String,
                        Value = lineInfo.TriggerCmpOperator
                    },
                    new TradingPlatform.BusinessLayer.AdditionalInfoItem
                    {
                        Id = a.n.쓀쒪(),
                        NameKey = TradingPlatform.BusinessLayer.loc.key(a.n.쓀쓟()),
                        DataType = TradingPlatform.BusinessLayer.ComparingType.String,
                        Value = lineInfo.TriggerPriceId
                    }
                };
            }
            // A non-default time in force is cached per order id. A later update that reports
            // Default reuses the cached value, so the shown time in force does not revert.
            // PushMessageCloseOrder removes the entry.
            if (msg.TimeInForce != TradingPlatform.BusinessLayer.TimeInForce.Default)
            {
                this._timeInForceDomainMap[msg.OrderId] = msg.TimeInForce;
            }
            else if (this._timeInForceDomainMap.TryGetValue(msg.OrderId, out var tif))
            {
                msg.TimeInForce = tif;
            }
            // The group id follows the same pattern. A non-empty LinkedOrderNums is stored and
            // used; an empty one falls back to the value stored earlier for this order, if there
            // is one.
            if (string.IsNullOrEmpty(lineInfo.LinkedOrderNums))
            {
                if (this._orderIdToRpBasketId.TryGetValue(msg.OrderId, out var s))
                {
                    msg.GroupId = s;
                }
            }
            else
            {
                this._orderIdToRpBasketId[msg.OrderId] = lineInfo.LinkedOrderNums;
                msg.GroupId = lineInfo.LinkedOrderNums;
            }
            // A zero average fill price is treated as absent and leaves the property unset.
            if (lineInfo.AvgFillPrice != 0.0)
            {
                msg.AverageFillPrice = lineInfo.AvgFillPrice;
            }
            // Bracket tiers with zero ticks or zero quantity are dropped. The remaining tiers
            // become offset-based take-profit and stop-loss entries measured in ticks, and every
            // stop takes the bracket's trailing flag. ConvertTPSLFunc matches holders against
            // these same tick and quantity fields.
            if (lineInfoBracket != null)
            {
                foreach (BracketTier bracketTier in (from x in lineInfoBracket.Targets
                                                     where x.Ticks != 0 && x.Qty != 0
                                                     select x).ToArray<BracketTier>())
                {
                    msg.TakeProfitItems.Add(TradingPlatform.BusinessLayer.SlTpHolder.CreateTP((double)bracketTier.Ticks, TradingPlatform.BusinessLayer.PriceMeasurement.Offset, (double)bracketTier.Qty, double.NaN));
                }
                foreach (BracketTier bracketTier2 in (from x in lineInfoBracket.Stops
                                                      where x.Ticks != 0 && x.Qty != 0
                                                      select x).ToArray<BracketTier>())
                {
                    msg.StopLossItems.Add(TradingPlatform.BusinessLayer.SlTpHolder.CreateSL((double)bracketTier2.Ticks, TradingPlatform.BusinessLayer.PriceMeasurement.Offset, lineInfoBracket.TrailingStop, (double)bracketTier2.Qty, double.NaN));
                }
            }
            // Each block from here appends an optional info item and creates the list only if it
            // does not exist yet, for example when the if-touched branch did not run.
            if (!string.IsNullOrEmpty(lineInfo.OriginalOrderNum))
            {
                if (msg.AdditionalInfoItems == null)
                {
                    msg.AdditionalInfoItems = new List<TradingPlatform.BusinessLayer.AdditionalInfoItem>();
                }
                msg.AdditionalInfoItems.Add(new TradingPlatform.BusinessLayer.AdditionalInfoItem
                {
                    Id = a.n.쓀쒣(),
                    NameKey = TradingPlatform.BusinessLayer.loc.key(a.n.쓀쒣()),
                    DataType = TradingPlatform.BusinessLayer.ComparingType.None,
                    Value = lineInfo.OriginalOrderNum
                });
            }
            if (!string.IsNullOrEmpty(lineInfo.ExchOrdId))
            {
                if (msg.AdditionalInfoItems == null)
                {
                    msg.AdditionalInfoItems = new List<TradingPlatform.BusinessLayer.AdditionalInfoItem>();
                }
                msg.AdditionalInfoItems.Add(new TradingPlatform.BusinessLayer.AdditionalInfoItem
                {
                    Id = a.n.쓀쓆(),
                    NameKey = TradingPlatform.BusinessLayer.loc.key(a.n.쓀쓲()),
                    DataType = TradingPlatform.BusinessLayer.ComparingType.None,
                    Value = lineInfo.ExchOrdId
                });
            }
            // The flag item is added only when ToMarketOnReject equals one specific fixed string;
            // any other non-empty value adds nothing.
            if (!string.IsNullOrEmpty(lineInfo.ToMarketOnReject) && lineInfo.ToMarketOnReject == a.n.쓀쓥())
            {
                if (msg.AdditionalInfoItems == null)
                {
                    msg.AdditionalInfoItems = new List<TradingPlatform.BusinessLayer.AdditionalInfoItem>();
                }
                msg.AdditionalInfoItems.Add(new TradingPlatform.BusinessLayer.AdditionalInfoItem
                {
                    Id = a.n.쓀쒺(),
                    NameKey = TradingPlatform.BusinessLayer.loc.key(a.n.쓀쒧()),
                    DataType = TradingPlatform.BusinessLayer.ComparingType.None,
                    Value = true
                });
            }
            // A nonzero CancelAfter adds two items: a boolean marker and the raw CancelAfter
            // value.
            if (lineInfo.CancelAfter != 0)
            {
                if (msg.AdditionalInfoItems == null)
                {
                    msg.AdditionalInfoItems = new List<TradingPlatform.BusinessLayer.AdditionalInfoItem>();
                }
                msg.AdditionalInfoItems.Add(new TradingPlatform.BusinessLayer.AdditionalInfoItem
                {
                    Id = a.n.쓀쓚(),
                    NameKey = TradingPlatform.BusinessLayer.loc.key(a.n.쓀쓣()),
                    DataType = TradingPlatform.BusinessLayer.ComparingType.None,
                    Value = true
                });
                msg.AdditionalInfoItems.Add(new TradingPlatform.BusinessLayer.AdditionalInfoItem
                {
                    Id = a.n.쓀쒭(),
                    NameKey = TradingPlatform.BusinessLayer.loc.key(a.n.쓀쓇()),
                    DataType = TradingPlatform.BusinessLayer.ComparingType.String,
                    Value = lineInfo.CancelAfter
                });
            }
            // A cancel time is reported when either its seconds part or its microseconds part is
            // nonzero. It is built the same way as LastUpdateTime.
            if (lineInfo.CancelSsboe != 0 || lineInfo.CancelUsecs != 0)
            {
                if (msg.AdditionalInfoItems == null)
                {
                    msg.AdditionalInfoItems = new List<TradingPlatform.BusinessLayer.AdditionalInfoItem>();
                }
                msg.AdditionalInfoItems.Add(new TradingPlatform.BusinessLayer.AdditionalInfoItem
                {
                    Id = a.n.쓀쒚(),
                    NameKey = TradingPlatform.BusinessLayer.loc.key(a.n.쓀쒚()),
                    DataType = TradingPlatform.BusinessLayer.ComparingType.None,
                    Value = true
                });
                msg.AdditionalInfoItems.Add(new TradingPlatform.BusinessLayer.AdditionalInfoItem
                {
                    Id = a.n.쓀쓊(),
                    NameKey = TradingPlatform.BusinessLayer.loc.key(a.n.쓀쓊()),
                    DataType = TradingPlatform.BusinessLayer.ComparingType.DateTime,
                    Value = DateTimeOffset.FromUnixTimeSeconds((long)lineInfo.CancelSsboe).UtcDateTime.AddMicroseconds((double)lineInfo.CancelUsecs)
                });
            }
        }

        /// <summary>
        /// Handles one order line update. It completes a waiting request if there is one, builds
        /// the message, routes it by converted status, and finally records it in order history.
        /// </summary>
        private void PushMessageOpenOrder(LineInfo lineInfo, BracketInfo lineInfoBracket)
        {
            // If the line carries the context of a registered request, the waiter stored under
            // that context gets the order number and is marked finished, so the caller waiting on
            // it can read the result. Waiters of any other response type are left as they are.
            if (lineInfo.Context != null && this._responseWaiters.TryGetValue(lineInfo.Context, out var o))
            {
                if (o is TradingPlatform.BusinessLayer.Integration.ResponseWaiter<string> responseWaiter)
                {
                    responseWaiter.Response = lineInfo.OrderNum;
                    responseWaiter.isFinish = true;
                }
            }
            TradingPlatform.BusinessLayer.Integration.MessageOpenOrder messageOpenOrder = new TradingPlatform.BusinessLayer.Integration.MessageOpenOrder(GarmevioVendor.ConvertSymbol(lineInfo.Symbol, lineInfo.Exchange));
            this.FillMessageTPSL(messageOpenOrder, lineInfo, lineInfoBracket);
            switch (messageOpenOrder.Status)
            {
                case TradingPlatform.BusinessLayer.OrderStatus.Opened:
                case TradingPlatform.BusinessLayer.OrderStatus.PartiallyFilled:
                case TradingPlatform.BusinessLayer.OrderStatus.Inactive:
                    {
                        // A modify-received line skips the open-order push. It still goes through
                        // the remarks check and the history push below.
                        if (lineInfo.Status != Constants.LINE_STATUS_MODIFY_RECEIVED)
                        {
                            base.PushMessage(messageOpenOrder);
                        }
                        // Non-empty remarks produce a refusal deal ticket unless they both start
                        // with one fixed marker and end with another. This check runs even while
                        // the order stays open or partially filled.
                        if (!string.IsNullOrEmpty(lineInfo.Remarks) && (!lineInfo.Remarks.StartsWith(a.n.쓀쒈()) || !lineInfo.Remarks.EndsWith(a.n.쓀쒼())))
                        {
                            base.PushMessage(TradingPlatform.BusinessLayer.Integration.MessageDealTicket.CreateRefuseDealTicket(lineInfo.Remarks));
                        }
                        break;
                    }
                // A filled order is closed on the platform side, not updated as open.
                case TradingPlatform.BusinessLayer.OrderStatus.Filled:
                    this.PushMessageCloseOrder(lineInfo);
                    break;
                case TradingPlatform.BusinessLayer.OrderStatus.Refused:
                    {
                        // A failed modify or cancel, or the other status excluded here, leaves the
                        // original order alive, so it must not be closed on the platform side.
                        if (lineInfo.Status != Constants.LINE_STATUS_MODIFY_FAILED && lineInfo.Status != Constants.LINE_STATUS_CANCEL_FAILED && lineInfo.Status != a.n.쓀쓱())
                        {
                            this.PushMessageCloseOrder(lineInfo);
                        }
                        break;
                    }
                // Cancelled, Unknown and every other status not handled above close the order.
                default:
                    this.PushMessageCloseOrder(lineInfo);
                    break;
            }
            // History receives every update, including closed ones and the skipped modify-received
            // ones, built from the same filled message.
            TradingPlatform.BusinessLayer.Integration.MessageOrderHistory messageOrderHistory = new TradingPlatform.BusinessLayer.Integration.MessageOrderHistory(messageOpenOrder);
            base.PushMessage(messageOrderHistory);
        }

        /// <summary>
        /// Closes the order on the platform and drops its cached time in force. Without the
        /// removal, the time-in-force map would keep entries for finished orders.
        /// </summary>
        private void PushMessageCloseOrder(LineInfo lineInfo)
        {
            base.PushMessage(new TradingPlatform.BusinessLayer.Integration.MessageCloseOrder { OrderId = lineInfo.OrderNum });
            TradingPlatform.BusinessLayer.TimeInForce timeInForce;
            this._timeInForceDomainMap.TryRemove(lineInfo.OrderNum, out timeInForce);
        }

        /// <summary>
        /// Requests a bracket replay for the whole account and blocks the calling thread for up to
        /// 15 seconds. The waiter is registered before the request is sent, so an early reply can
        /// find it, and it is removed on every path. A timeout or a null response returns null.
        /// </summary>
        private BracketInfo GetBracket(string orderNum, AccountInfo account)
        {
            // Request ids come from an atomic increment of a shared counter, so concurrent calls
            // get distinct ids.
            TradingPlatform.BusinessLayer.Integration.ResponseWaiter<Collection<BracketInfo>> responseWaiter = new TradingPlatform.BusinessLayer.Integration.ResponseWaiter<Collection<BracketInfo>>(Interlocked.Increment(ref this.lastRequestId));
            this._responseWaiters[responseWaiter.RequestId] = responseWaiter;
            this.garmevioEngine.replayBrackets(account, responseWaiter.RequestId);
            bool flag = responseWaiter.WaitForResponse(TimeSpan.FromSeconds(15.0), CancellationToken.None);
            TradingPlatform.BusinessLayer.Integration.ResponseWaiterBase responseWaiterBase;
            this._responseWaiters.TryRemove(responseWaiter.RequestId, out responseWaiterBase);
            if (!flag)
            {
                return null;
            }
            if (responseWaiter.Response == null)
            {
                return null;
            }
            // Only the first bracket whose order number matches exactly is used and cached; a miss
            // returns null and leaves the cache unchanged.
            BracketInfo result = responseWaiter.Response.FirstOrDefault(x => x.OrderNum == orderNum);
            if (result != null)
            {
                this._bracketsMap[orderNum] = result;
            }
            return result;
        }

        /// <summary>
        /// Pairs trades and PnL items for one account one to one, in queue order. The loop stops as
        /// soon as either queue is empty; unmatched items stay queued for the next call. The lock
        /// serialises this with any other code that takes queueLock.
        /// </summary>
        private void PushTradesAndPNL(string accountId)
        {
            lock (this.queueLock)
            {
                if (this._tradeUpdateQueue.TryGetValue(accountId, out var queue) && this._openPnlUpdateQueue.TryGetValue(accountId, out var queue2))
                {
                    while (queue.Count > 0 && queue2.Count > 0)
                    {
                        TradingPlatform.BusinessLayer.Integration.MessageTrade messageTrade = queue.Dequeue();
                        TradingPlatform.BusinessLayer.PnLItem pnlItem = queue2.Dequeue();
                        messageTrade.GrossPnl = pnlItem;
                        // Net PnL is set only when gross PnL and the fee are in the same asset.
                        // For example, gross 120 and a fee of 4.5 give a net of 115.5. Otherwise
                        // NetPnl stays unset.
                        if (messageTrade.GrossPnl.AssetID == messageTrade.Fee.AssetID)
                        {
                            messageTrade.NetPnl = new TradingPlatform.BusinessLayer.PnLItem
                            {
                                AssetID = pnlItem.AssetID,
                                Value = pnlItem.Value - messageTrade.Fee.Value
                            };
                        }
                        base.PushMessage(messageTrade);
                    }
                }
            }
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are dropped at compile time
        /// unless the garmerix_licences symbol is defined where it is called. It sends the current
        /// user's email, the live flag and the trade quantity; any exception is logged and
        /// swallowed, so trade handling continues.
        /// </summary>
        [Conditional("garmerix_licences")]
        public void ReportPnlUserAuditGarmerix(TradingPlatform.BusinessLayer.Integration.MessageTrade tradeMsg)
        {
            try
            {
                if (TradingPlatform.BusinessLayer.Core.Instance.Licences.CurrentUser != null)
                {
                    usersAuditManager.SendTradeInfo(
                        TradingPlatform.BusinessLayer.Core.Instance.Licences.CurrentUser.Email, 
                        isLive, 
                        tradeMsg.Quantity, 
                        CancellationToken.None);
                }
            }
            catch (Exception ex)
            {
                TradingPlatform.BusinessLayer.Core.Instance.Loggers.Log(ex);
            }
        }

        /// <summary>
        /// Builds a trade message from a fill report. TradeId joins the order number, a fixed
        /// separator and TotalFilled, so each cumulative fill level of an order gets its own id.
        /// For example, order A1 at total filled 3 gives A1, the separator, then 3.
        /// </summary>
        private static TradingPlatform.BusinessLayer.Integration.MessageTrade CreateMessageTrade(OrderFillReport orderFillReport)
        {
            string text = GarmevioVendor.ConvertSymbol(orderFillReport.Symbol, orderFillReport.Exchange);
            TradingPlatform.BusinessLayer.Integration.MessageTrade result = new TradingPlatform.BusinessLayer.Integration.MessageTrade
            {
                TradeId = $"{orderFillReport.OrderNum}{a.n.쓕()}{orderFillReport.TotalFilled}",
                SymbolId = text,
                AccountId = orderFillReport.Account.AccountId,
                OrderId = orderFillReport.OrderNum,
                DateTime = DateTimeOffset.FromUnixTimeSeconds((long)orderFillReport.Ssboe).UtcDateTime.AddMicroseconds((double)orderFillReport.Usecs),
                Side = GarmevioVendor.ConvertBuySellTypeToSide(orderFillReport.BuySellType),
                OrderTypeId = GarmevioVendor.ConvertPriceTypeToString(orderFillReport.OrderType, false),
                Quantity = (double)orderFillReport.FillSize,
                Price = orderFillReport.FillPrice,
                PositionId = GarmevioVendor.ConvertSymbolAccount(text, orderFillReport.Account.AccountId),
                Comment = orderFillReport.UserMsg
            };
            // PositionDisposition equal to one fixed string gives Open, equal to another gives
            // Close, and anything else gives Unknown.
            string positionDisposition = orderFillReport.PositionDisposition;
            TradingPlatform.BusinessLayer.PositionImpactType positionImpactType;
            if (!(positionDisposition == a.n.쓀쓰()))
            {
                if (positionDisposition == a.n.쓀쒶())
                {
                    positionImpactType = TradingPlatform.BusinessLayer.PositionImpactType.Close;
                }
                else
                {
                    positionImpactType = TradingPlatform.BusinessLayer.PositionImpactType.Unknown;
                }
            }
            else
            {
                positionImpactType = TradingPlatform.BusinessLayer.PositionImpactType.Open;
            }
            result.PositionImpactType = positionImpactType;
            return result;
        }

        /// <summary>
        /// Returns true when the holder is offset-based, its price truncated to an int equals the
        /// tier's ticks, and its quantity equals the tier's quantity. For example, a price of 4.9
        /// truncates to 4 and matches a tier of 4 ticks.
        /// </summary>
        private static bool ConvertTPSLFunc(TradingPlatform.BusinessLayer.SlTpHolder slTpHolder, BracketTier bracket)
        {
            return slTpHolder.PriceMeasurement == TradingPlatform.BusinessLayer.PriceMeasurement.Offset && (int)slTpHolder.Price == bracket.Ticks && slTpHolder.Quantity == bracket.Qty;
        }
    }
}
