using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using com.omnesys.rapi;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace GarmevioVendor
{
    /// <summary>
    /// The vendor's own methods that its pieces call under other names: each is joined to the piece that holds it
    /// (symbol ids, sides, order types, accounts, brackets, order parameters, history, logging).
    /// </summary>
    public sealed partial class GarmevioVendor
    {
        // Symbol ids: the platform symbol id of a broker symbol on its exchange.
        private static string ToTerminalSymbol(string symbol, string exchange) => GetMessageSymbolId(symbol, exchange);
        private static string ConvertSymbol(string symbol, string exchange) => GetMessageSymbolId(symbol, exchange);
        private static string BuildSymbolId(string symbol, string exchange) => GetMessageSymbolId(symbol, exchange);
        private static string GetSymbolId(string symbol, string exchange) => GetMessageSymbolId(symbol, exchange);
        private string GetHistorySymbol(string symbol, string exchange) => GetMessageSymbolId(symbol, exchange);

        // Positions: one per symbol and account.
        private static string ConvertSymbolAccount(string symbolId, string accountId) => symbolId + "_" + accountId;
        private string GetPositionId(string symbolId, string accountId) => ConvertSymbolAccount(symbolId, accountId);

        // Sides, order types, aggressors.
        private static Side ConvertBuySellTypeToSide(string buySellType) => ToSide(buySellType);
        private static Side GetSide(string buySellType) => ToSide(buySellType);
        private static string ConvertPriceTypeToString(string orderType, bool stopReference) => ToOrderType(orderType, stopReference);
        private static string GetOrderType(string orderType, bool stopReference) => ToOrderType(orderType, stopReference);
        private static AggressorFlag ConvertAggressorFlag(string side) => GetAggressorFlag(side);

        /// <summary>The platform's order type as the engine names it (ToOrderType the other way round).</summary>
        private static string ToVendorOrderType(string orderTypeId) => orderTypeId switch
        {
            OrderType.Market => Constants.ORDER_TYPE_MARKET,
            OrderType.Limit => Constants.ORDER_TYPE_LIMIT,
            OrderType.Stop or OrderType.TrailingStop => Constants.ORDER_TYPE_STOP_MARKET,
            OrderType.StopLimit => Constants.ORDER_TYPE_STOP_LIMIT,
            OrderType.MarketIfTouched => Constants.ORDER_TYPE_MKT_IF_TOUCHED,
            OrderType.LimitIfTouched => Constants.ORDER_TYPE_LMT_IF_TOUCHED,
            _ => throw new ArgumentException(StrResources.쓀쒨()),
        };

        // Accounts.
        private MessageAccount ConvertAccountToAccountMessage(AccountInfo account) => this.BuildMessageAccount(account);
        private MessageAccount CreateMessageAccount(AccountInfo account) => this.BuildMessageAccount(account);
        private MessageAccount VendorAccountToPlatform(AccountInfo account) => this.BuildMessageAccount(account);
        private MessageAccount GetMessage(AccountInfo account) => this.BuildMessageAccount(account);
        private string GetAccountDisplayName(string accountName, string accountId) => this.AccountNameOrId(accountName, accountId);

        /// <summary>The account's name, or its id where the broker gives none.</summary>
        private string AccountNameOrId(string accountName, string accountId) => string.IsNullOrEmpty(accountName) ? accountId : accountName;

        /// <summary>The first sighting of an account subscribes to its orders, PnL, brackets and auto-liquidation.</summary>
        private void SendRequestMarketDataUpdateByOrder(AccountInfo account) => this.subscribeToAccountUpdates(account);

        // Fills and orders.
        private static MessageTrade GetMessage(OrderFillReport report) => CreateMessageTrade(report);
        private void HandleLineInfo(LineInfo lineInfo, BracketInfo bracket) => this.PushMessageOpenOrder(lineInfo, bracket);
        private void SendUpdated(LineInfo lineInfo, BracketInfo bracket) => this.PushMessageOpenOrder(lineInfo, bracket);
        private BracketInfo GetBracketFromOrder(string orderNum, AccountInfo account) => this.GetBracket(orderNum, account);
        private void FillOrder(MessageOpenOrder message, LineInfo lineInfo, BracketInfo bracket) => this.FillMessageTPSL(message, lineInfo, bracket);
        private OrderParams MakeOrderParams(PlaceOrderRequestParameters parameters, long requestId) => this.GetOrderParams(parameters, requestId);
        private OrderParams GetOcoOrderParams(PlaceOrderRequestParameters parameters, long requestId) => this.GetOrderParams(parameters, requestId);

        /// <summary>Fills and realized PnL queued for a position go out paired (PushTradesAndPNL, whose queues are kept by position).</summary>
        private void SendUpdatedPnl(string positionId) => this.PushTradesAndPNL(positionId);

        /// <summary>An account-level PnL report (no symbol) updates the account's balance.</summary>
        private void PortfolioPosition(PnlInfo t) => this.pnlCallbak(t);

        // Market data.
        private static DOMQuote CreateDomQuote(OrderBookInfo book, string symbolId) => GetDOMQuote(book, symbolId);
        private static Level2Quote CreateBidLevel2Quote(BidInfo bid, string symbolId, DateTime time) => PlatformLevel2Quote(bid, symbolId, time);
        private static Level2Quote CreateAskLevel2Quote(AskInfo ask, string symbolId, DateTime time) => PlatformLevel2Quote(ask, symbolId, time);

        /// <summary>The instrument that an aggregated book is kept for: the one the symbol trades as, where known.</summary>
        private RefDataInfo GetPrimaryAggregatedLevel2Info(RefDataInfo refDataInfo)
        {
            var id = GetMessageSymbolId(refDataInfo.TradingSymbol ?? refDataInfo.Symbol, refDataInfo.TradingExchange ?? refDataInfo.Exchange);
            return this._instrumentMap.TryGetValue(id, out var primary) ? primary : refDataInfo;
        }

        // History.
        private IList<IHistoryItem> ProcessTickAggregation(HistoryRequestParameters parameters, RefDataInfo refData) => this.LoadTicks(parameters, refData);
        private IList<IHistoryItem> ProcessTickBarAggregation(HistoryRequestParameters parameters, RefDataInfo refData) => this.LoadPagedBars(parameters, refData);
        private IList<IHistoryItem> ProcessTimeStatisticsAggregation(HistoryRequestParameters parameters, RefDataInfo refData) => this.GetTimeStatisticsHistory(parameters, refData);
        private IList<IHistoryItem> ProcessVolumeProfileAggregation(HistoryRequestParameters parameters, RefDataInfo refData) => this.GetVolumeProfileHistory(parameters, refData);

        /// <summary>Daily and weekly bars come in one request (LoadDailyBars), intraday bars in pages (LoadPagedBars).</summary>
        private IList<IHistoryItem> ProcessTimeAggregation(HistoryRequestParameters parameters, RefDataInfo refData) =>
            parameters.Aggregation is HistoryAggregationTime { Period.BasePeriod: BasePeriod.Day or BasePeriod.Week }
                ? this.LoadDailyBars(parameters, refData)
                : this.LoadPagedBars(parameters, refData);

        /// <summary>One day's orders, replayed from the order history.</summary>
        private IEnumerable<LineInfo> GetOrders(AccountInfo account, DateTime day, CancellationToken token)
        {
            var waiter = new ResponseWaiter<OrderReplayInfo>(Interlocked.Increment(ref this.lastRequestId));
            this._responseWaiters[waiter.RequestId] = waiter;
            var start = new DateTimeOffset(DateTime.SpecifyKind(day.Date, DateTimeKind.Utc));
            this.garmevioEngine.replayAllOrders(account, (int)start.ToUnixTimeSeconds(), (int)start.AddDays(1).ToUnixTimeSeconds(), waiter.RequestId);
            waiter.WaitForResponse(TimeSpan.FromMinutes(3), token);
            this._responseWaiters.TryRemove(waiter.RequestId, out _);
            return waiter.Response?.Orders ?? Enumerable.Empty<LineInfo>();
        }

        /// <summary>A replayed order as the platform's order history has it.</summary>
        private MessageOrderHistory GetMessageOrder(LineInfo lineInfo)
        {
            try
            {
                var order = new MessageOpenOrder(GetMessageSymbolId(lineInfo.Symbol, lineInfo.Exchange));
                this.FillMessageTPSL(order, lineInfo, null);
                return new MessageOrderHistory(order);
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
                return null;
            }
        }

        /// <summary>A replayed execution as a platform trade.</summary>
        private MessageTrade GetTrade(ExecutionInfo execution) => new MessageTrade
        {
            TradeId = execution.ReportId,
            AccountId = execution.Account?.AccountId,
            SymbolId = execution.Symbol,
            OrderId = execution.OrderNum,
            DateTime = DateTimeOffset.FromUnixTimeSeconds(execution.Ssboe).UtcDateTime.AddMicroseconds(execution.Usecs),
            Side = ToSide(execution.BuySellType),
            OrderTypeId = ToOrderType(execution.OrderType, false),
            Quantity = execution.FillSize,
            Price = execution.FillPrice,
            Comment = execution.UserMsg,
        };

        // Logging: each piece names the connection's log its own way; all go to Log (text, label).
        private ConnectionLogger logger => this.connectionLogger;
        private void WriteLog(string text, string label) => this.Log(text, label);
        private void DebugPrint(string text, string label) => this.Log(text, label);
        private void log(string text, string label) => this.Log(text, label);
        private void Logger(AccountInfo accountInfo) => this.Log(ReflectionHelper.ToStringAllProperties(accountInfo), nameof(Logger));
    }
}
