// Stand-in for the broker's servers behind the R|API: the data that the run gives them (users, accounts,
// instruments, trade routes, bars, trades, quotes), and the orders that the engines send, filled by the run.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using com.omnesys.omne.om;

namespace com.omnesys.rapi
{
    /// <summary>
    /// Keeps a static registry of shared in-memory markets, one per domain name, where the run
    /// loads users, accounts, instruments, routes, bars and trades, and Accept turns each engine's
    /// order into a numbered line. A line is rejected when its account or instrument is unknown or
    /// its quantity is not positive. State changes happen under Sync, and notices then go out after
    /// the lock on an engine snapshot from EnginesNow. A market order fills at once against the
    /// last published best ask or bid, if there is one; other lines fill only through Fill. A line
    /// filled in full cancels the still-working lines named in its LinkedOrderNums, and every fill
    /// updates the position for that account, exchange and symbol.
    /// </summary>
    public class RSystem
    {
        private static readonly ConcurrentDictionary<string, RSystem> Systems = new ConcurrentDictionary<string, RSystem>();

        internal readonly object Sync = new object();
        internal readonly List<REngine> Engines = new List<REngine>();
        internal readonly List<LineInfo> Lines = new List<LineInfo>();
        internal readonly List<ExecutionInfo> Executions = new List<ExecutionInfo>();
        internal readonly List<PnlInfo> Positions = new List<PnlInfo>();
        internal readonly List<BracketInfo> Brackets = new List<BracketInfo>();
        private readonly Dictionary<string, (BidInfo Bid, AskInfo Ask)> best = new Dictionary<string, (BidInfo, AskInfo)>();
        private int orderCounter;

        public Dictionary<string, string> Users { get; } = new Dictionary<string, string>();
        public List<AccountInfo> Accounts { get; } = new List<AccountInfo>();
        public List<RefDataInfo> Instruments { get; } = new List<RefDataInfo>();
        public List<PriceIncrInfo> PriceIncrements { get; } = new List<PriceIncrInfo>();
        public List<TradeRouteInfo> TradeRoutes { get; } = new List<TradeRouteInfo>();
        public List<BarInfo> Bars { get; } = new List<BarInfo>();
        public List<TradeInfo> Trades { get; } = new List<TradeInfo>();

        public static void Register(string domainName, RSystem system) => Systems[domainName] = system;
        public static void Unregister(string domainName) => Systems.TryRemove(domainName, out _);
        internal static RSystem Find(string domainName) => domainName != null && Systems.TryGetValue(domainName, out var system) ? system : null;

        // A new best bid and ask: sent to the engines subscribed to the symbol's quotes; market orders fill against it.
        public void PublishBest(BidInfo bid, AskInfo ask)
        {
            lock (this.Sync)
                this.best[bid.Exchange + ":" + bid.Symbol] = (bid, ask);
            foreach (var engine in this.EnginesNow())
                engine.OnBest(bid, ask);
        }

        // A trade print: kept for trade replays and sent to the engines subscribed to the symbol's prints.
        public void PublishTrade(TradeInfo trade)
        {
            lock (this.Sync)
                this.Trades.Add(trade);
            foreach (var engine in this.EnginesNow())
                engine.OnTrade(trade);
        }

        // The exchange fills (part of) a working order.
        public void Fill(string orderNum, double price, int size)
        {
            LineInfo line;
            lock (this.Sync)
                line = this.Lines.FirstOrDefault(l => l.OrderNum == orderNum && l.Status != Constants.LINE_STATUS_COMPLETE)
                    ?? throw new ArgumentException("No working order " + orderNum);
            this.FillLine(line, price, Math.Min(size, line.Unfilled));
        }

        internal bool TryGetBest(string exchange, string symbol, out (BidInfo Bid, AskInfo Ask) quote)
        {
            lock (this.Sync)
                return this.best.TryGetValue(exchange + ":" + symbol, out quote);
        }

        internal REngine[] EnginesNow()
        {
            lock (this.Sync)
                return this.Engines.ToArray();
        }

        internal LineInfo Accept(OrderParams order)
        {
            var now = DateTimeOffset.UtcNow;
            var line = new LineInfo
            {
                Context = order.Context, Account = order.Account, Exchange = order.Exchange, Symbol = order.Symbol,
                BuySellType = order.BuySellType, OrderType = order.OrderType, OrderDuration = order.Duration, UserMsg = order.UserMsg,
                ToMarketOnReject = order.ToMarketOnReject, QuantityToFill = order.Qty, Unfilled = order.Qty,
                PriceToFill = order.Price, TriggerPrice = order.TriggerPrice, TriggerPriceId = order.TriggerPriceId,
                TriggerCmpOperator = order.TriggerCmpOperator, TrailByPriceId = order.TrailByPriceId, TrailByTicks = order.TrailByTicks,
                CancelAfter = order.CancelAfter, CancelSsboe = order.CancelSsboe, CancelUsecs = order.CancelUsecs,
                Ssboe = (int)now.ToUnixTimeSeconds(), Usecs = now.Millisecond * 1000,
            };
            lock (this.Sync)
            {
                line.OrderNum = (++this.orderCounter).ToString();
                line.ExchOrdId = "X" + line.OrderNum;
                bool known = this.Accounts.Any(a => a.AccountId == order.Account?.AccountId)
                    && this.Instruments.Any(i => i.Exchange == order.Exchange && (i.Symbol == order.Symbol || i.TradingSymbol == order.Symbol));
                line.Status = known && order.Qty > 0 ? Constants.LINE_STATUS_OPEN : Constants.LINE_STATUS_COMPLETE;
                if (!known || order.Qty <= 0)
                {
                    line.CompletionReason = Constants.COMPLETION_REASON_REJECT;
                    line.Remarks = OMErrors.OMgetErrorDesc(known ? OMErrors.BAD_REQUEST : OMErrors.NO_DATA);
                }
                this.Lines.Add(line);
            }
            foreach (var engine in this.EnginesNow())
                engine.OnLine(line, line.CompletionReason == Constants.COMPLETION_REASON_REJECT
                    ? new OrderRejectReport { RejectedSize = order.Qty, Text = line.Remarks } : null);

            if (line.Status == Constants.LINE_STATUS_OPEN && order.OrderType == Constants.ORDER_TYPE_MARKET)
            {
                if (this.TryGetBest(order.Exchange, order.Symbol, out var quote))
                    this.FillLine(line, order.BuySellType == Constants.BUY_SELL_TYPE_BUY ? quote.Ask.Price : quote.Bid.Price, line.Unfilled);
            }
            return line;
        }

        internal void Complete(LineInfo line, string status, string reason, OrderReport report)
        {
            lock (this.Sync)
            {
                line.Status = status;
                line.CompletionReason = reason;
            }
            foreach (var engine in this.EnginesNow())
                engine.OnLine(line, report);
        }

        private void FillLine(LineInfo line, double price, int size)
        {
            var now = DateTimeOffset.UtcNow;
            int sign = line.BuySellType == Constants.BUY_SELL_TYPE_BUY ? 1 : -1;
            ExecutionInfo execution;
            PnlInfo position;
            LineInfo[] linked;
            lock (this.Sync)
            {
                line.AvgFillPrice = (line.AvgFillPrice * line.Filled + price * size) / (line.Filled + size);
                line.Filled += size;
                line.Unfilled -= size;
                line.Status = line.Unfilled == 0 ? Constants.LINE_STATUS_COMPLETE : Constants.LINE_STATUS_PARTIAL;
                if (line.Unfilled == 0)
                    line.CompletionReason = Constants.COMPLETION_REASON_FILL;
                execution = new ExecutionInfo
                {
                    Account = line.Account, OrderNum = line.OrderNum, ReportId = (this.Executions.Count + 1).ToString(), ReportType = Constants.REPORT_TYPE_FILL,
                    Symbol = line.Symbol, BuySellType = line.BuySellType, OrderType = line.OrderType, UserMsg = line.UserMsg,
                    FillPrice = price, FillSize = size, Ssboe = (int)now.ToUnixTimeSeconds(), Usecs = now.Millisecond * 1000,
                };
                this.Executions.Add(execution);

                position = this.Positions.FirstOrDefault(p => p.Account.AccountId == line.Account.AccountId && p.Exchange == line.Exchange && p.Symbol == line.Symbol);
                if (position == null)
                    this.Positions.Add(position = new PnlInfo { Account = line.Account, Exchange = line.Exchange, Symbol = line.Symbol, Position = new LongData(0), AvgOpenFillPrice = new DoubleData(0) });
                long before = position.Position.Value, after = before + sign * size;
                execution.PositionDisposition = before == 0 || Math.Sign(before) == sign ? "open" : "close";
                if (after == 0)
                    position.AvgOpenFillPrice = new DoubleData(0);
                else if (before == 0 || Math.Sign(before) != Math.Sign(after))
                    position.AvgOpenFillPrice = new DoubleData(price);
                else if (Math.Abs(after) > Math.Abs(before))
                    position.AvgOpenFillPrice = new DoubleData((position.AvgOpenFillPrice.Value * Math.Abs(before) + price * size) / Math.Abs(after));
                position.Position = new LongData(after);
                position.Ssboe = execution.Ssboe;
                position.Usecs = execution.Usecs;

                // One order of a cancel-on-fill group filling cancels the others.
                linked = line.Unfilled == 0 && !string.IsNullOrEmpty(line.LinkedOrderNums)
                    ? this.Lines.Where(l => l != line && l.Status != Constants.LINE_STATUS_COMPLETE && line.LinkedOrderNums.Split(',').Contains(l.OrderNum)).ToArray()
                    : Array.Empty<LineInfo>();
            }
            var fill = new OrderFillReport
            {
                FillPrice = price, FillSize = size, TotalFilled = line.Filled, PositionDisposition = execution.PositionDisposition,
                Ssboe = execution.Ssboe, Usecs = execution.Usecs,
            };
            foreach (var engine in this.EnginesNow())
            {
                engine.OnLine(line, fill);
                engine.OnPnl(position);
            }
            foreach (var other in linked)
                this.Complete(other, Constants.LINE_STATUS_COMPLETE, Constants.COMPLETION_REASON_CANCEL, new OrderCancelReport());
        }
    }
}
