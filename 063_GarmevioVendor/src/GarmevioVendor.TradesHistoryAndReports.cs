/*
 * Serves trade history, order history and three account reports, and completes pending requests
 * when engine callbacks arrive. Each request takes a fresh id from lastRequestId, registers a
 * ResponseWaiter under that id in _responseWaiters, passes the id to an engine replay call, blocks
 * until the waiter finishes or times out, then removes it. The handle* callbacks find the waiter
 * through the reply's Context, which carries that same id, and hand over the result. Reports 0, 1
 * and 2 are declared in GetReportsMetaData and dispatched by the same ids in GenerateReport.
 */
using com.omnesys.omne.om;
using com.omnesys.rapi;
using GarmevioVendor.Properties;
using System.Collections.Concurrent;
using System.Globalization;
using System.Runtime.InteropServices;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using OrderType = TradingPlatform.BusinessLayer.OrderType;

namespace GarmevioVendor
{
    #region GarmevioVendor
    public sealed partial class GarmevioVendor : Vendor
    {
        /// <summary>
        /// AllowLocalStorage lets the platform keep trades it has already received instead of
        /// asking again.
        /// </summary>
        public override TradesHistoryMetadata GetTradesMetadata() => new() { AllowLocalStorage = true };

        public override IList<MessageTrade> GetTrades(TradesHistoryRequestParameters parameters)
        {
            var trades = new List<MessageTrade>();
            // Requests whose end lies more than 30 hours in the past get an empty list; for
            // example, To at 31 hours ago gives a diff of 31, which is over 30, so nothing is
            // requested.
            var diff = DateTime.UtcNow - parameters.To;
            if (diff.TotalHours > 30)
            {
                return trades;
            }

            foreach (var account in _accountsMap.Values)
            {
                // Interlocked.Increment gives each concurrent request its own id. The waiter must
                // be registered before the replay call so that a fast callback can already find
                // it.
                var waiter = new ResponseWaiter<ExecutionReplayInfo>(Interlocked.Increment(ref lastRequestId));
                _responseWaiters[waiter.RequestId] = waiter;

                // Both time arguments are zero here. The From/To window is applied afterwards,
                // trade by trade.
                garmevioEngine.replayExecutions(account, 0, 0, waiter.RequestId);
                var result = waiter.WaitForResponse(TimeSpan.FromSeconds(15), parameters.CancellationToken);

                // Removal happens whatever the outcome, so a late callback for this id finds no
                // waiter and is dropped.
                _responseWaiters.TryRemove(waiter.RequestId, out _);

                // A timeout, cancellation or empty reply ends the whole call, returning only the
                // trades gathered from earlier accounts; later accounts are not queried.
                if (!result) return trades;

                var exec = waiter.Response;

                if (exec == null)
                    return trades;

                foreach (var execution in exec.Executions)
                {
                    // Both SOD report types are skipped here and again in the executions report,
                    // so neither source shows them as fills.
                    if (execution.ReportType == Constants.REPORT_TYPE_SOD_MODIFY)
                        continue;
                    if (execution.ReportType == Constants.REPORT_TYPE_SOD)
                        continue;

                    var x = GetTrade(execution);
                    // Both bounds are inclusive; a trade stamped exactly at From or To is kept.
                    if (x.DateTime < parameters.From || x.DateTime > parameters.To) continue;
                    trades.Add(x);
                }
            }

            return trades;
        }

        public override IList<MessageOrderHistory> GetOrdersHistory(OrdersHistoryRequestParameters parameters)
        {
            // Flattens every account's orders into one array, dropping entries that
            // GetMessageOrder maps to null or to OrderStatus.Unknown.
            return _accountsMap.Values
                .SelectMany(x => GetOrders(x, parameters.UtcFrom, parameters.UtcTo, parameters.CancellationToken))
                .Select(GetMessageOrder)
                .Where(x => x != null)
                .Where(x => x!.Status != OrderStatus.Unknown)
                .ToArray()!;
        }

        private IEnumerable<LineInfo> GetOrders(AccountInfo account, DateTime from, DateTime to, CancellationToken token)
        {
            // Builds one entry per calendar day from 'from' to 'to' inclusive, each at midnight.
            // For example, 10:00 on the 1st through the 3rd gives three entries, all at
            // midnight.
            var period = Enumerable.Range(0, ((int)(to.Date - from.Date).TotalDays) + 1).Select(x => from.Date.AddDays(x));
            // Today is taken from the platform clock as a UTC date and removed from the day list.
            // Past days go through the per-day overload, while today is fetched with a live
            // replay.
            var today = Core.Instance.TimeUtils.DateTimeUtcNow.Date;
            // This chain is deferred: the per-day requests run only when the caller enumerates the
            // result. The replay below runs right away, during this call.
            var result = period
                .Except(new[] { today })
                .SelectMany(x => GetOrders(account, x, token));

            if (period.Contains(today))
            {
                var waiter = new ResponseWaiter<OrderReplayInfo>(Interlocked.Increment(ref lastRequestId));
                _responseWaiters[waiter.RequestId] = waiter;

                // The replay window is the full from–to span in Unix seconds, not just today. It
                // is sent only when today falls inside the span.
                garmevioEngine.replayAllOrders(account, (int)new DateTimeOffset(from).ToUnixTimeSeconds(), (int)new DateTimeOffset(to).ToUnixTimeSeconds(), waiter.RequestId);
                // The wait result is ignored. On timeout the Response is read anyway and is
                // skipped if it is null.
                waiter.WaitForResponse(TimeSpan.FromMinutes(3), token);

                _responseWaiters.TryRemove(waiter.RequestId, out _);

                var todayOrders = waiter.Response?.Orders;
                // Union also removes entries that compare equal between the per-day results and
                // today's replay.
                if (todayOrders != null)
                    result = result.Union(todayOrders);
            }

            return result;
        }

        public override IList<MessageReportType> GetReportsMetaData(CancellationToken token)
        {
            return new List<MessageReportType>()
            {
                new MessageReportType
                {
                    // These ids are the keys GenerateReport switches on, so changing one here
                    // needs the matching case changed too.
                    Id = 0,
                    Name = Resources.Executions,
                    Parameters = new List<SettingItem>
                    {
                        new SettingItemAccount(Resources.Account, null),
                        new SettingItemDateTime(Resources.From, default(DateTime)),
                        new SettingItemDateTime(Resources.To, default(DateTime)),
                    }
                },
                new MessageReportType
                {
                    Id = 1,
                    Name = Resources.Orders,
                    Parameters = new List<SettingItem>
                    {
                        new SettingItemAccount(Resources.Account, null),
                        new SettingItemDateTime(Resources.From, default(DateTime)),
                        new SettingItemDateTime(Resources.To, default(DateTime)),
                    }
                },
                new MessageReportType
                {
                    Id = 2,
                    Name = Resources.Limits,
                    Parameters = new List<SettingItem>
                    {
                        new SettingItemAccount(Resources.Account, null),
                    }
                }
            };
        }

        public override Report GenerateReport(ReportRequestParameters reportRequestParameters)
        {
            switch (reportRequestParameters.ReportType.Id)
            {
                case 0:
                    return GetExecutionsReport(reportRequestParameters);
                case 1:
                    return GetOrdersReport(reportRequestParameters);
                case 2:
                    return GetLimitsReport(reportRequestParameters);
                default:
                    // Unknown ids fall back to the base Vendor behaviour.
                    return base.GenerateReport(reportRequestParameters);
            }
        }

        private Report GetExecutionsReport(ReportRequestParameters reportRequestParameters)
        {
            var report = new Report();

            var account = reportRequestParameters.ReportType.Settings.GetValue<Account>(Resources.Account);
            // A missing account setting, or an account not in _accountsMap, yields an empty report
            // with no columns.
            if (account == null) return report;

            if (!_accountsMap.TryGetValue(account.Id, out var acc)) return report;

            var waiter = new ResponseWaiter<ExecutionReplayInfo>(Interlocked.Increment(ref lastRequestId));
            _responseWaiters[waiter.RequestId] = waiter;

            var from = reportRequestParameters.ReportType.Settings.GetValue<DateTime>(Resources.From);
            var to = reportRequestParameters.ReportType.Settings.GetValue<DateTime>(Resources.To);
            // After SetKind to Utc, new DateTimeOffset takes the value with a zero offset. A Local
            // or Unspecified kind would be read as local time and shift the Unix seconds by the
            // machine's offset.
            from = from.SetKind(DateTimeKind.Utc);
            to = to.SetKind(DateTimeKind.Utc);

            garmevioEngine.replayExecutions(acc, (int)new DateTimeOffset(from).ToUnixTimeSeconds(), (int)new DateTimeOffset(to).ToUnixTimeSeconds(), waiter.RequestId);
            var status = waiter.WaitForResponse(TimeSpan.FromMinutes(3), reportRequestParameters.CancellationToken);

            _responseWaiters.TryRemove(waiter.RequestId, out _);

            // If the wait fails or no response arrives, the report is returned before any columns
            // are added.
            if (!status) return report;

            var exec = waiter.Response;

            if (exec == null) return report;

            // Columns and cells are matched by position, so the 12 AddColumn calls here and the 12
            // AddCell calls below must stay in the same order.
            report.AddColumn(Resources.ID, ComparingType.String);
            report.AddColumn(Resources.Symbol, ComparingType.String);
            report.AddColumn(Resources.Account, ComparingType.String);
            report.AddColumn(Resources.OrderNumber, ComparingType.String);
            report.AddColumn(Resources.Time, ComparingType.DateTime);
            report.AddColumn(Resources.Side, ComparingType.String);
            report.AddColumn(Resources.Type, ComparingType.String);
            report.AddColumn(Resources.Size, ComparingType.Double);
            report.AddColumn(Resources.Price, ComparingType.Double);
            report.AddColumn(Resources.Comment, ComparingType.String);
            report.AddColumn(Resources.LiquidityIndicator, ComparingType.String);
            report.AddColumn(Resources.ReportType, ComparingType.String);

            foreach (var execution in exec.Executions)
            {
                if (execution.ReportType == Constants.REPORT_TYPE_SOD_MODIFY)
                    continue;
                if (execution.ReportType == Constants.REPORT_TYPE_SOD)
                    continue;
                
                var row = new ReportRow();
                row.AddCell(execution.ReportId);
                row.AddCell(execution.Symbol);
                row.AddCell(execution.Account.AccountId);
                row.AddCell(execution.OrderNum);
                // Whole seconds since the Unix epoch plus a microsecond part. For example, Ssboe
                // 60 with Usecs 250 gives one minute and 250 microseconds past the epoch, in UTC.
                row.AddCell(DateTimeOffset.FromUnixTimeSeconds(execution.Ssboe).UtcDateTime.AddMicroseconds(execution.Usecs));
                row.AddCell(GetSide(execution.BuySellType));
                row.AddCell(GetOrderType(execution.OrderType, false));
                row.AddCell(execution.FillSize);
                row.AddCell(execution.FillPrice);
                row.AddCell(execution.UserMsg);
                row.AddCell(execution.LiquidityIndicator);
                row.AddCell(execution.PositionDisposition);

                report.Rows.Add(row);
            }

            return report;
        }

        private Report GetOrdersReport(ReportRequestParameters reportRequestParameters)
        {
            var report = new Report();

            var account = reportRequestParameters.ReportType.Settings.GetValue<Account>(Resources.Account);
            if (account == null) return report;

            if (!_accountsMap.TryGetValue(account.Id, out var acc)) return report;

            // Unlike the executions report, these values are passed to GetOrders as read from the
            // settings, without SetKind.
            var from = reportRequestParameters.ReportType.Settings.GetValue<DateTime>(Resources.From);
            var to = reportRequestParameters.ReportType.Settings.GetValue<DateTime>(Resources.To);

            // There are 19 columns here and 19 cells per row below; they are matched by position.
            report.AddColumn(Resources.Symbol, ComparingType.String);
            report.AddColumn(Resources.Account, ComparingType.String);
            report.AddColumn(Resources.OrderNumber, ComparingType.String);
            report.AddColumn(Resources.Type, ComparingType.String);
            report.AddColumn(Resources.Side, ComparingType.String);
            report.AddColumn(Resources.Duration, ComparingType.String);
            report.AddColumn(Resources.StopPrice, ComparingType.Double);
            report.AddColumn(Resources.DisplaySize, ComparingType.Double);
            report.AddColumn(Resources.KnowSince, ComparingType.Double);
            report.AddColumn(Resources.Status, ComparingType.String);
            report.AddColumn(Resources.InstructionText, ComparingType.String);
            report.AddColumn(Resources.Comment, ComparingType.String);
            report.AddColumn(Resources.Time, ComparingType.DateTime);
            report.AddColumn(Resources.Price, ComparingType.Double);
            report.AddColumn(Resources.Type2, ComparingType.Double);
            report.AddColumn(Resources.IsAlgo, ComparingType.Double);
            report.AddColumn(Resources.Version, ComparingType.Integer);
            report.AddColumn(Resources.CompletionEventVersion, ComparingType.Integer);
            report.AddColumn(Resources.Code, ComparingType.String);

            // Keeps only lines whose response order id equals the order id in both its major and
            // minor parts.
            report.Rows = GetOrders(acc, from, to, reportRequestParameters.CancellationToken)
                .Where(x => x!.major_resp_order_id == x.major_order_id)
                .Where(x => x!.minor_resp_order_id == x.minor_order_id)
                .Select(x =>
                {
                    var row = new ReportRow();
                    row.AddCell(x.symbol);
                    row.AddCell(x.account_id);
                    row.AddCell(x.resp_order_id);
                    row.AddCell(x.price_type);
                    row.AddCell(x.side);
                    row.AddCell(x.duration);
                    row.AddCell(x.stop_price);
                    row.AddCell(x.disclosed_size);
                    row.AddCell(x.know_status_secs);
                    row.AddCell(x.status);
                    row.AddCell(x.instruction_text);
                    row.AddCell(x.user_string);
                    // ssboe is text in "yyyyMMdd HH:mm:ss" form and usecs must be exactly six
                    // digits. Any other shape makes ParseExact throw FormatException.
                    // AssumeUniversal reads the text as UTC.
                    row.AddCell(DateTime.ParseExact($"{x.ssboe} {x.usecs}", "yyyyMMdd HH:mm:ss ffffff", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal));
                    row.AddCell(x.price);
                    row.AddCell(x.report_type);
                    row.AddCell(x.is_algo);
                    row.AddCell(x.version);
                    row.AddCell(x.completion_event_version);
                    row.AddCell(x.comment);

                    return row;
                })
                .ToList();

            return report;
        }

        private Report GetLimitsReport(ReportRequestParameters reportRequestParameters)
        {
            var report = new Report();

            var account = reportRequestParameters.ReportType.Settings.GetValue<Account>(Resources.Account);
            if (account == null) return report;

            // Limits come from openPositions rather than from a replay, so this report reflects
            // what has already been received for the account; an unknown account gives an empty
            // report.
            if (!openPositions.TryGetValue(account.Id, out var rms)) return report;

            report.AddColumn(Resources.ProductCode, ComparingType.String);
            report.AddColumn(Resources.CommissionFillRate, ComparingType.Double);
            report.AddColumn(Resources.LossLimit, ComparingType.Double);
            report.AddColumn(Resources.MaxOrderQty, ComparingType.Double);
            report.AddColumn(Resources.MaxOrderQtyFlag, ComparingType.String);
            report.AddColumn(Resources.BuyLimit, ComparingType.Double);
            report.AddColumn(Resources.BuyLimitFlag, ComparingType.String);
            report.AddColumn(Resources.BuyLongMarginRate, ComparingType.Double);
            report.AddColumn(Resources.SellLimit, ComparingType.Double);
            report.AddColumn(Resources.SellLimitFlag, ComparingType.String);
            report.AddColumn(Resources.SellShortMarginRate, ComparingType.Double);

            // Produces one row per entry in the account's inner collection. Integer limits are
            // cast to double to suit the Double columns, and flags are written as their ToString
            // text.
            foreach (var item in rms.Values)
            {
                var row = new ReportRow();
                row.AddCell(item.ProductCode);
                row.AddCell(item.CommissionFillRate);
                row.AddCell(item.LossLimit);
                row.AddCell((double)item.MaxOrderQty);
                row.AddCell(item.MaxOrderQtyFlag.ToString());
                row.AddCell((double)item.BuyLimit);
                row.AddCell(item.BuyLimitFlag.ToString());
                row.AddCell(item.BuyLongMarginRate);
                row.AddCell((double)item.SellLimit);
                row.AddCell(item.SellLimitFlag.ToString());
                row.AddCell(item.SellShortMarginRate);

                report.Rows.Add(row);
            }

            return report;
        }

        private void handleAlert(AlertInfo alert)
        {
            // Alerts are only queued here; they are consumed elsewhere.
            alertMessages.Enqueue(alert);
        }

        private void handleUserProfile(UserProfileInfo userProfile)
        {
            // Context carries the request id that was passed to the engine call, so it selects the
            // waiter for that request. If the waiter has already timed out and been removed, the
            // reply is dropped.
            if (_responseWaiters.TryGetValue(userProfile.Context, out var waiter))
            {
                // The type check ignores a reply whose id belongs to a waiter expecting a
                // different result type.
                if (waiter is ResponseWaiter<UserProfileInfo> w)
                {
                    // Response is set before isFinish, so whatever watches the flag finds the
                    // response already in place. The handlers below follow the same pattern and
                    // order.
                    w.Response = userProfile;
                    w.isFinish = true;
                }
            }
        }

        private void handleExchange(ExchangeListInfo exchange)
        {
            if (_responseWaiters.TryGetValue(exchange.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<ExchangeListInfo> w)
                {
                    w.Response = exchange;
                    w.isFinish = true;
                }
            }
        }

        private void handleSearch(InstrumentSearchInfo search)
        {
            if (_responseWaiters.TryGetValue(search.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<InstrumentSearchInfo> w)
                {
                    w.Response = search;
                    w.isFinish = true;
                }
            }
        }

        private void handleRefData(RefDataInfo refData)
        {
            if (_responseWaiters.TryGetValue(refData.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<RefDataInfo> w)
                {
                    w.Response = refData;
                    w.isFinish = true;
                }
            }
        }

        private void handleOption(OptionListInfo option)
        {
            if (_responseWaiters.TryGetValue(option.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<OptionListInfo> w)
                {
                    w.Response = option;
                    w.isFinish = true;
                }
            }
        }

        private void handleInstrumentByUnderlying(InstrumentByUnderlyingInfo info)
        {
            if (_responseWaiters.TryGetValue(info.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<InstrumentByUnderlyingInfo> w)
                {
                    w.Response = info;
                    w.isFinish = true;
                }
            }
        }

        /// <summary>
        /// Same lookup and completion as the handlers above, for binary contract lists.
        /// </summary>
        private void handleBinaryContrat(BinaryContractListInfo option)
        {
            if (_responseWaiters.TryGetValue(option.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<BinaryContractListInfo> w)
                {
                    w.Response = option;
                    w.isFinish = true;
                }
            }
        }

        /// <summary>
        /// Same lookup and completion as the handlers above, for price increment replies.
        /// </summary>
        private void handlerPriceIncrhandle(PriceIncrInfo priceIncrInfo)
        {
            if (_responseWaiters.TryGetValue(priceIncrInfo.Context, out var waiter))
            {
                if (waiter is ResponseWaiter<PriceIncrInfo> w)
                {
                    w.Response = priceIncrInfo;
                    w.isFinish = true;
                }
            }
        }
    }
    #endregion GarmevioVendor
}
