// Stand-in for the broker's R|API engine: answers each request from the RSystem that the run registered under
// the engine's domain name, and raises the callbacks on its own thread, in order, as the real engine does.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using com.omnesys.omne.om;

namespace com.omnesys.rapi
{
    public class REngine
    {
        private readonly REngineParams parameters;
        private readonly RSystem system;
        private readonly BlockingCollection<Action> callbackQueue = new BlockingCollection<Action>();
        private readonly Dictionary<string, string> environment = new Dictionary<string, string>();
        private readonly ConcurrentDictionary<string, SubscriptionFlags> subscriptions = new ConcurrentDictionary<string, SubscriptionFlags>();
        private readonly ConcurrentDictionary<string, bool> orderAccounts = new ConcurrentDictionary<string, bool>();
        private readonly ConcurrentDictionary<string, bool> pnlAccounts = new ConcurrentDictionary<string, bool>();
        private readonly ConcurrentDictionary<string, bool> bracketAccounts = new ConcurrentDictionary<string, bool>();
        private RCallbacks callbacks;
        private string user;

        public REngine(REngineParams parameters)
        {
            this.parameters = parameters;
            this.system = RSystem.Find(parameters.DomainName);
            new Thread(() =>
            {
                foreach (var callback in this.callbackQueue.GetConsumingEnumerable())
                    callback();
            }) { IsBackground = true, Name = nameof(REngine) }.Start();
        }

        public void setEnvironmentVariable(string key, string name, string value)
        {
            lock (this.environment)
                this.environment[key + "/" + name] = value;
        }

        public void unsetEnvironmentVariable(string key, string name)
        {
            lock (this.environment)
                this.environment.Remove(key + "/" + name);
        }

        // Opens the channels whose connection points are given; each reports LoginComplete or LoginFailed.
        public void login(RCallbacks callbacks, string user, string password, string mdCnnctPt, string tsCnnctPt, string pnlCnnctPt, string ihCnnctPt)
        {
            this.callbacks = callbacks;
            this.user = user;
            string failure = this.system == null ? "no system " + this.parameters.DomainName
                : !this.system.Users.TryGetValue(user ?? string.Empty, out var expected) || expected != password ? "bad user or password" : null;
            if (failure == null)
                lock (this.system.Sync)
                    this.system.Engines.Add(this);
            var channels = new[] { (mdCnnctPt, ConnectionId.MarketData), (tsCnnctPt, ConnectionId.TradingSystem), (pnlCnnctPt, ConnectionId.PnL), (ihCnnctPt, ConnectionId.History) };
            foreach (var (point, id) in channels.Where(c => !string.IsNullOrEmpty(c.Item1)))
                this.Raise(c => c.Alert(new AlertInfo { ConnectionId = id, AlertType = failure == null ? AlertType.LoginComplete : AlertType.LoginFailed, Message = failure ?? "login complete", RpCode = failure == null ? OMErrors.OK : OMErrors.NOT_PERMITTED }));
        }

        public void logout()
        {
            if (this.system != null)
                lock (this.system.Sync)
                    this.system.Engines.Remove(this);
            foreach (ConnectionId id in Enum.GetValues(typeof(ConnectionId)))
                this.Raise(c => c.Alert(new AlertInfo { ConnectionId = id, AlertType = AlertType.ConnectionClosed, Message = "logged out" }));
        }

        public void shutdown() => this.callbackQueue.CompleteAdding();

        public void getUserProfile(ConnectionId connectionId, object context) =>
            this.Raise(c => c.UserProfile(new UserProfileInfo { User = this.user, Context = context }));

        public void listTradeRoutes(object context) =>
            this.Raise(c => c.TradeRouteList(new TradeRouteListInfo { TradeRoutes = this.Data(s => s.TradeRoutes.ToArray()), Context = context }));

        public void getAccounts(string status) =>
            this.Raise(c => c.AccountList(new AccountListInfo { Accounts = this.Data(s => s.Accounts.Where(a => status == null || a.RmsInfo.Status == status).ToList()) }));

        public void getRefData(string exchange, string symbol, object context)
        {
            var found = this.Data(s => s.Instruments.FirstOrDefault(i => i.Exchange == exchange && i.Symbol == symbol));
            this.Raise(c => c.RefData(found?.Answer<RefDataInfo>(context) ?? new RefDataInfo(exchange, symbol) { Context = context, RpCode = OMErrors.NO_DATA }));
        }

        public void getPriceIncrInfo(string symbol, string exchange, object context)
        {
            var found = this.Data(s => s.PriceIncrements.FirstOrDefault(i => i.Exchange == exchange && i.Symbol == symbol));
            this.Raise(c => c.PriceIncrUpdate(found?.Answer<PriceIncrInfo>(context) ?? new PriceIncrInfo { Exchange = exchange, Symbol = symbol, Context = context, RpCode = OMErrors.NO_DATA }));
        }

        public void getInstrumentByUnderlying(string underlying, string exchange, string expiration, object context)
        {
            var found = this.Data(s => s.Instruments.Where(i => i.Underlying == underlying && i.Exchange == exchange && (string.IsNullOrEmpty(expiration) || i.Expiration == expiration)).ToArray());
            foreach (var instrument in found)
                this.Raise(c => c.RefData(instrument.Answer<RefDataInfo>(context)));
            this.Raise(c => c.InstrumentByUnderlying(new InstrumentByUnderlyingInfo { Context = context, RpCode = found.Length > 0 ? OMErrors.OK : OMErrors.NO_DATA }));
        }

        public void listBinaryContracts(string productCode, string exchange, object context)
        {
            var found = this.Data(s => s.Instruments.Where(i => i.ProductCode == productCode && i.Exchange == exchange).ToArray());
            foreach (var instrument in found)
                this.Raise(c => c.RefData(instrument.Answer<RefDataInfo>(context)));
            this.Raise(c => c.BinaryContractList(new BinaryContractListInfo { Context = context, RpCode = found.Length > 0 ? OMErrors.OK : OMErrors.NO_DATA }));
        }

        // Quotes and prints of the symbol are sent from now on; the best bid and ask known now comes at once.
        public void subscribe(string exchange, string symbol, SubscriptionFlags flags, object context)
        {
            this.subscriptions.AddOrUpdate(exchange + ":" + symbol, flags, (_, old) => old | flags);
            if (this.system != null && this.system.TryGetBest(exchange, symbol, out var quote) && Quoted(flags))
                this.Raise(c => c.BestBidAskQuote(quote.Bid, quote.Ask));
        }

        public void unsubscribe(string exchange, string symbol) => this.subscriptions.TryRemove(exchange + ":" + symbol, out _);

        // The book that the servers know: the best levels.
        public void rebuildBook(string exchange, string symbol, object context)
        {
            var book = new OrderBookInfo { Exchange = exchange, Symbol = symbol, Context = context, RpCode = OMErrors.NO_DATA };
            if (this.system != null && this.system.TryGetBest(exchange, symbol, out var quote))
            {
                book.RpCode = OMErrors.OK;
                book.Bids.Add(quote.Bid);
                book.Asks.Add(quote.Ask);
                book.Ssboe = Math.Max(quote.Bid.Ssboe, quote.Ask.Ssboe);
            }
            this.Raise(c => c.LimitOrderBook(book));
        }

        // The run gives no order-by-order book, so its rebuild answers that there is no data.
        public void subscribeDbo(string exchange, string symbol, double price, object context) => this.subscriptions.AddOrUpdate(exchange + ":" + symbol, SubscriptionFlags.None, (_, old) => old);

        public void unsubscribeDbo(string exchange, string symbol, double price, object context) { }

        public void rebuildDboBook(string exchange, string symbol, double price, object context) =>
            this.Raise(c => c.DboBookRebuild(new DboBookRebuildInfo { Exchange = exchange, Symbol = symbol, Context = context, RpCode = OMErrors.NO_DATA }));

        public void replayBars(ReplayBarParams request)
        {
            var bars = this.Data(s => s.Bars.Where(b => b.Exchange == request.Exchange && b.Symbol == request.Symbol && b.Type == request.Type
                && b.StartSsboe >= request.StartSsboe && (request.EndSsboe == 0 || b.StartSsboe < request.EndSsboe)).ToArray());
            foreach (var bar in bars)
                this.Raise(c => c.Bar(Copy(bar, b => b.Context = request.Context)));
            this.Raise(c => c.BarReplay(new BarReplayInfo { Exchange = request.Exchange, Symbol = request.Symbol, Context = request.Context, RpCode = bars.Length > 0 ? OMErrors.OK : OMErrors.NO_DATA }));
        }

        public void replayTrades(string exchange, string symbol, int startSsboe, int endSsboe, object context)
        {
            var trades = this.Data(s => s.Trades.Where(t => t.Exchange == exchange && t.Symbol == symbol && t.Ssboe >= startSsboe && (endSsboe == 0 || t.Ssboe < endSsboe)).ToArray());
            foreach (var trade in trades)
                this.Raise(c => c.TradePrint(Copy(trade, t => { t.Context = context; t.CallbackType = CallbackType.Replay; })));
            this.Raise(c => c.TradeReplay(new TradeReplayInfo { Exchange = exchange, Symbol = symbol, Context = context, RpCode = OMErrors.OK }));
        }

        public void subscribeOrder(AccountInfo account) => this.orderAccounts[account.AccountId] = true;
        public void subscribePnl(AccountInfo account) => this.pnlAccounts[account.AccountId] = true;
        public void subscribeBracket(AccountInfo account) => this.bracketAccounts[account.AccountId] = true;
        public void subscribeAutoLiquidate(AccountInfo account) { }

        public void replayOpenOrders(AccountInfo account, object context) =>
            this.Raise(c => c.OpenOrderReplay(new OrderReplayInfo { Account = account, Context = context, Orders = this.Data(s => s.Lines.Where(l => l.Account.AccountId == account.AccountId && l.Status != Constants.LINE_STATUS_COMPLETE).ToList()) }));

        public void replayAllOrders(AccountInfo account, int startSsboe, int endSsboe, object context) =>
            this.Raise(c => c.OrderReplay(new OrderReplayInfo { Account = account, Context = context, Orders = this.Data(s => s.Lines.Where(l => l.Account.AccountId == account.AccountId && InRange(l.Ssboe, startSsboe, endSsboe)).ToList()) }));

        public void replayExecutions(AccountInfo account, int startSsboe, int endSsboe, object context) =>
            this.Raise(c => c.ExecutionReplay(new ExecutionReplayInfo { Account = account, Context = context, Executions = this.Data(s => s.Executions.Where(e => e.Account.AccountId == account.AccountId && InRange(e.Ssboe, startSsboe, endSsboe)).ToList()) }));

        public void replayPnl(AccountInfo account, object context) =>
            this.Raise(c => c.PnlReplay(new PnlReplayInfo { Account = account, Context = context, PnlInfoList = this.Data(s => s.Positions.Where(p => p.Account.AccountId == account.AccountId).ToList()) }));

        public void replayBrackets(AccountInfo account, object context) =>
            this.Raise(c => c.BracketReplay(new BracketReplayInfo { Account = account, Context = context, Brackets = new System.Collections.ObjectModel.Collection<BracketInfo>(this.Data(s => s.Brackets.Where(b => b.Account.AccountId == account.AccountId).ToList())) }));

        public void sendOrderList(IList<OrderParams> orders)
        {
            foreach (var order in orders)
                this.Server.Accept(order);
        }

        // Orders sent together, each cancelled when another fills.
        public void sendOcaList(string operationType, IList<OrderParams> orders) => this.Link(orders.Select(o => this.Server.Accept(o)).ToArray());

        public void sendBracketOrder(OrderParams order, BracketParams bracket)
        {
            var line = this.Server.Accept(order);
            var info = new BracketInfo { Account = order.Account, OrderNum = line.OrderNum, TrailingStop = bracket.TrailingStop, Stops = bracket.Stops.ToList(), Targets = bracket.Targets.ToList() };
            lock (this.system.Sync)
                this.system.Brackets.Add(info);
            foreach (var engine in this.system.EnginesNow().Where(e => e.bracketAccounts.ContainsKey(order.Account.AccountId)))
                engine.Raise(c => c.BracketUpdate(info));
        }

        public void modifyOrder(ModifyOrderParams modify)
        {
            var line = this.Working(modify.Account, modify.OrderNum);
            if (line == null)
            {
                this.Raise(c => c.NotModifiedReport(new OrderNotModifiedReport { Account = modify.Account, OrderNum = modify.OrderNum, Context = modify.Context }));
                return;
            }
            lock (this.system.Sync)
            {
                if (modify.QtyFlag)
                {
                    line.QuantityToFill = modify.Qty;
                    line.Unfilled = Math.Max(0, modify.Qty - line.Filled);
                }
                if (!double.IsNaN(modify.Price))
                    line.PriceToFill = modify.Price;
                if (!double.IsNaN(modify.TriggerPrice))
                    line.TriggerPrice = modify.TriggerPrice;
                if (modify.TrailByTicksFlag)
                    line.TrailByTicks = modify.TrailByTicks;
                line.OrderType = modify.OrderType ?? line.OrderType;
                line.OrderDuration = modify.Duration ?? line.OrderDuration;
                line.Context = modify.Context;
            }
            this.system.Complete(line, Constants.LINE_STATUS_MODIFIED, null, new OrderModifyReport());
        }

        public void cancelOrder(AccountInfo account, string orderNum, string entryType, string tradingAlgorithm, string userMsg, object context)
        {
            var line = this.Working(account, orderNum);
            if (line == null)
                this.Raise(c => c.NotCancelledReport(new OrderNotCancelledReport { Account = account, OrderNum = orderNum, Context = context, UserMsg = userMsg }));
            else
                this.system.Complete(line, Constants.LINE_STATUS_COMPLETE, Constants.COMPLETION_REASON_CANCEL, new OrderCancelReport());
        }

        // Closes the account's position in the symbol with a market order.
        public void exitPosition(AccountInfo account, string exchange, string symbol, string entryType, string tradingAlgorithm, object context)
        {
            long position = this.Data(s => s.Positions.FirstOrDefault(p => p.Account.AccountId == account.AccountId && p.Exchange == exchange && p.Symbol == symbol)?.Position.Value ?? 0);
            if (position == 0)
                return;
            this.Server.Accept(new OrderParams
            {
                Account = account, Exchange = exchange, Symbol = symbol, Context = context, EntryType = entryType, OrderType = Constants.ORDER_TYPE_MARKET,
                Duration = Constants.ORDER_DURATION_DAY, Qty = (int)Math.Abs(position), BuySellType = position > 0 ? Constants.BUY_SELL_TYPE_SELL : Constants.BUY_SELL_TYPE_BUY,
            });
        }

        public void linkOrders(IReadOnlyList<AccountInfo> accounts, IReadOnlyList<string> orderNums) =>
            this.Link(orderNums.Select((n, i) => this.Working(accounts[Math.Min(i, accounts.Count - 1)], n)).Where(l => l != null).ToArray());

        internal void OnBest(BidInfo bid, AskInfo ask)
        {
            if (this.subscriptions.TryGetValue(bid.Exchange + ":" + bid.Symbol, out var flags) && Quoted(flags))
                this.Raise(c => c.BestBidAskQuote(bid, ask));
        }

        internal void OnTrade(TradeInfo trade)
        {
            if (this.subscriptions.TryGetValue(trade.Exchange + ":" + trade.Symbol, out var flags) && (flags & SubscriptionFlags.Prints) != 0)
                this.Raise(c => c.TradePrint(Copy(trade, t => t.CallbackType = CallbackType.Update)));
        }

        // The line's change, and the report that says what happened to it, for engines watching the account's orders.
        internal void OnLine(LineInfo line, OrderReport report)
        {
            if (!this.orderAccounts.ContainsKey(line.Account?.AccountId ?? string.Empty))
                return;
            var snapshot = Copy(line, _ => { });
            if (report != null)
            {
                report.Context = line.Context; report.Account = line.Account; report.OrderNum = line.OrderNum; report.Exchange = line.Exchange;
                report.Symbol = line.Symbol; report.BuySellType = line.BuySellType; report.OrderType = line.OrderType; report.UserMsg = line.UserMsg;
            }
            this.Raise(c =>
            {
                c.LineUpdate(snapshot);
                switch (report)
                {
                    case OrderFillReport fill: c.FillReport(fill); break;
                    case OrderRejectReport reject: c.RejectReport(reject); break;
                    case OrderCancelReport cancel: c.CancelReport(cancel); break;
                    case OrderModifyReport modify: c.ModifyReport(modify); break;
                }
            });
        }

        internal void OnPnl(PnlInfo position)
        {
            if (this.pnlAccounts.ContainsKey(position.Account.AccountId))
            {
                var snapshot = Copy(position, _ => { });
                this.Raise(c => c.PnlUpdate(snapshot));
            }
        }

        private RSystem Server => this.system ?? throw new InvalidOperationException("Not logged in");

        private void Link(LineInfo[] lines)
        {
            lock (this.Server.Sync)
                foreach (var line in lines)
                    line.LinkedOrderNums = string.Join(",", lines.Where(l => l != line).Select(l => l.OrderNum));
        }

        private LineInfo Working(AccountInfo account, string orderNum) =>
            this.Data(s => s.Lines.FirstOrDefault(l => l.OrderNum == orderNum && l.Account.AccountId == account?.AccountId && l.Status != Constants.LINE_STATUS_COMPLETE));

        private T Data<T>(Func<RSystem, T> read)
        {
            lock (this.Server.Sync)
                return read(this.system);
        }

        private void Raise(Action<RCallbacks> callback)
        {
            var target = this.callbacks;
            if (target != null && !this.callbackQueue.IsAddingCompleted)
                this.callbackQueue.Add(() => callback(target));
        }

        private static bool Quoted(SubscriptionFlags flags) => (flags & (SubscriptionFlags.Quotes | SubscriptionFlags.Best | SubscriptionFlags.kSubscribeQuote)) != 0;

        private static bool InRange(int ssboe, int start, int end) => (start == 0 || ssboe >= start) && (end == 0 || ssboe < end);

        private static T Copy<T>(T item, Action<T> change) where T : class
        {
            var copy = (T)typeof(object).GetMethod(nameof(MemberwiseClone), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(item, null);
            change(copy);
            return copy;
        }
    }
}
