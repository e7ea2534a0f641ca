// Stand-in for the 103 connection's server: its accounts, orders, positions and trades, the order matching
// against the current quotes, and what it pushes on its hubs.
using Microsoft.AspNetCore.SignalR;

namespace SyteNoServer
{
    /// <summary>
    /// The server's state. Market orders fill at the current quote (ask to buy, bid to sell); limit orders when the
    /// quote crosses their price, at that price; stop and trailing stop orders when the quote reaches their stop.
    /// The server's numbers: side 0 buy, 1 sell; order type 1 limit, 2 market, 4 stop, 5 trailing stop;
    /// status 1 open, 2 filled, 3 cancelled; position type 1 long, 2 short; push action 0 added, 1 updated, 2 deleted.
    /// </summary>
    public partial class Exchange
    {
        public const int Buy = 0, Limit = 1, Market = 2, Stop = 4, TrailingStop = 5, Open = 1, Filled = 2, Cancelled = 3, Added = 0, Updated = 1, Deleted = 2;

        private readonly object sync = new();
        private readonly MarketData data;
        private readonly IHubContext<MarketHub> market;
        private readonly IHubContext<UserHub> user;
        private readonly HashSet<string> tokens = new();
        private readonly Dictionary<string, QuoteData> quotes = new();
        private readonly Dictionary<string, int> played = new();
        private readonly List<OrderData> orders = new();
        private readonly List<PositionData> positions = new();
        private readonly List<TradeData> trades = new();
        private long lastId;

        public Exchange(MarketData data, IHubContext<MarketHub> market, IHubContext<UserHub> user)
        {
            this.data = data;
            this.market = market;
            this.user = user;
            foreach (var contract in data.Contracts.Where(c => c.Quotes.Count > 0))
                this.quotes[contract.Id] = contract.Quotes[0];
        }

        public MarketData Data => this.data;

        public string Login(string userName, string password)
        {
            if (!this.data.Users.Any(u => u.UserName == userName && u.Password == password))
                return null;
            string token = Guid.NewGuid().ToString("N");
            lock (this.sync)
                this.tokens.Add(token);
            return token;
        }

        public bool IsValid(string token) { lock (this.sync) return token != null && this.tokens.Contains(token); }

        public void Logout(string token) { lock (this.sync) this.tokens.Remove(token); }

        public ContractData Contract(string id) => this.data.Contracts.FirstOrDefault(c => c.Id == id);

        public QuoteData Quote(string contractId) { lock (this.sync) return this.quotes.GetValueOrDefault(contractId); }

        public OrderData[] Orders(int accountId) { lock (this.sync) return this.orders.Where(o => o.AccountId == accountId).ToArray(); }

        public PositionData[] Positions(int accountId) { lock (this.sync) return this.positions.Where(p => p.AccountId == accountId).ToArray(); }

        public TradeData[] Trades(int accountId) { lock (this.sync) return this.trades.Where(t => t.AccountId == accountId).ToArray(); }

        /// <summary>Plays each contract's next quote from the data file.</summary>
        public void PlayNextQuotes()
        {
            foreach (var contract in this.data.Contracts.Where(c => c.Quotes.Count > 1))
            {
                int next;
                lock (this.sync)
                    this.played[contract.Id] = next = (this.played.GetValueOrDefault(contract.Id) + 1) % contract.Quotes.Count;
                this.SetQuote(contract.Id, contract.Quotes[next]);
            }
        }

        /// <summary>Makes the quote current: fills the orders that it reaches and pushes the quote, its trade print and depth.</summary>
        public void SetQuote(string contractId, QuoteData quote)
        {
            var pushes = new List<Func<Task>>();
            lock (this.sync)
            {
                this.quotes[contractId] = quote;
                foreach (var order in this.orders.Where(o => o.ContractId == contractId && o.Status == Open).ToList())
                    this.TryFill(order, quote, pushes);
            }
            var now = DateTimeOffset.UtcNow;
            pushes.Insert(0, () => this.market.Clients.Group("quotes:" + contractId).SendAsync("GatewayQuote", contractId, this.QuoteMessage(contractId, quote, now)));
            pushes.Insert(1, () => this.market.Clients.Group("depth:" + contractId).SendAsync("GatewayDepth", contractId, DepthMessage(quote, now)));
            if (quote.Last.HasValue)
                pushes.Insert(2, () => this.market.Clients.Group("trades:" + contractId).SendAsync("GatewayTrade", contractId, new[]
                {
                    new { SymbolId = contractId, Price = quote.Last.Value, Timestamp = now, Type = quote.Last.Value >= quote.Ask ? 0 : 1, Volume = quote.LastSize },
                }));
            Send(pushes);
        }

        public object QuoteMessage(string contractId, QuoteData quote, DateTimeOffset time)
        {
            var day = this.Day(contractId, quote);
            return new { Symbol = contractId, BestBid = quote.Bid, BestAsk = quote.Ask, LastPrice = quote.Last, quote.Change, quote.ChangePercent, quote.Volume, day.Open, day.High, day.Low, Timestamp = time, LastUpdated = time };
        }

        public static object[] DepthMessage(QuoteData quote, DateTimeOffset time) => new object[]
        {
            new { Timestamp = time, Type = 4, Price = quote.Bid, Volume = quote.BidSize },
            new { Timestamp = time, Type = 3, Price = quote.Ask, Volume = quote.AskSize },
        };

        /// <summary>Places an order; returns its id, or an error text.</summary>
        public (long OrderId, string Error) Place(OrderData order)
        {
            var pushes = new List<Func<Task>>();
            lock (this.sync)
            {
                var account = this.data.Accounts.FirstOrDefault(a => a.Id == order.AccountId);
                if (account == null || !account.CanTrade)
                    return (0, "Unknown account or trading not allowed");
                if (this.Contract(order.ContractId) == null)
                    return (0, "Unknown contract");
                if (order.Size <= 0)
                    return (0, "Invalid size");
                var quote = this.quotes.GetValueOrDefault(order.ContractId);
                switch (order.Type)
                {
                    case Market when quote == null: return (0, "No quote");
                    case Limit when order.LimitPrice == null: return (0, "No limit price");
                    case Stop when order.StopPrice == null: return (0, "No stop price");
                    case TrailingStop when order.TrailPrice == null || quote == null: return (0, "No trail price");
                    case Market or Limit or Stop or TrailingStop: break;
                    default: return (0, "Order type not supported");
                }
                order.Id = ++this.lastId;
                order.Status = Open;
                order.CreationTimestamp = order.UpdateTimestamp = DateTimeOffset.UtcNow;
                if (order.Type == TrailingStop)
                {
                    order.TrailDistance = Math.Abs(order.TrailPrice.Value - (order.Side == Buy ? quote.Ask : quote.Bid));
                    order.StopPrice = order.TrailPrice;
                }
                this.orders.Add(order);
                pushes.Add(this.PushOrder(order, Added));
                if (quote != null)
                    this.TryFill(order, quote, pushes);
            }
            Send(pushes);
            return (order.Id, null);
        }

        public string Modify(int accountId, long orderId, int? size, double? limitPrice, double? stopPrice, double? trailPrice)
        {
            var pushes = new List<Func<Task>>();
            lock (this.sync)
            {
                var order = this.orders.FirstOrDefault(o => o.Id == orderId && o.AccountId == accountId && o.Status == Open);
                if (order == null)
                    return "No working order " + orderId;
                if (size is > 0)
                    order.Size = size.Value;
                if (limitPrice.HasValue)
                    order.LimitPrice = limitPrice;
                if (stopPrice.HasValue)
                    order.StopPrice = stopPrice;
                if (trailPrice.HasValue && this.quotes.TryGetValue(order.ContractId, out var q))
                {
                    order.TrailDistance = Math.Abs(trailPrice.Value - (order.Side == Buy ? q.Ask : q.Bid));
                    order.StopPrice = trailPrice;
                }
                order.UpdateTimestamp = DateTimeOffset.UtcNow;
                pushes.Add(this.PushOrder(order, Updated));
                if (this.quotes.TryGetValue(order.ContractId, out var quote))
                    this.TryFill(order, quote, pushes);
            }
            Send(pushes);
            return null;
        }

        public string Cancel(int accountId, long orderId)
        {
            var pushes = new List<Func<Task>>();
            lock (this.sync)
            {
                var order = this.orders.FirstOrDefault(o => o.Id == orderId && o.AccountId == accountId && o.Status == Open);
                if (order == null)
                    return "No working order " + orderId;
                order.Status = Cancelled;
                order.UpdateTimestamp = DateTimeOffset.UtcNow;
                pushes.Add(this.PushOrder(order, Updated));
            }
            Send(pushes);
            return null;
        }

        /// <summary>Closes (part of) the account's position in the contract with a market order.</summary>
        public string ClosePosition(int accountId, string contractId, int size)
        {
            PositionData position;
            lock (this.sync)
                position = this.positions.FirstOrDefault(p => p.AccountId == accountId && p.ContractId == contractId);
            if (position == null)
                return "No position";
            int quantity = size <= 0 || size > position.Size ? (int)position.Size : size;
            return this.Place(new OrderData { AccountId = accountId, ContractId = contractId, Type = Market, Side = position.Type == 1 ? 1 : Buy, Size = quantity }).Error;
        }

        private void TryFill(OrderData order, QuoteData quote, List<Func<Task>> pushes)
        {
            bool buy = order.Side == Buy;
            if (order.Type == TrailingStop)
                order.StopPrice = buy ? Math.Min(order.StopPrice.Value, quote.Ask + order.TrailDistance) : Math.Max(order.StopPrice.Value, quote.Bid - order.TrailDistance);
            double? price = order.Type switch
            {
                Market => buy ? quote.Ask : quote.Bid,
                Limit when (buy ? quote.Ask <= order.LimitPrice : quote.Bid >= order.LimitPrice) => order.LimitPrice,
                Stop or TrailingStop when (buy ? quote.Ask >= order.StopPrice : quote.Bid <= order.StopPrice) => buy ? quote.Ask : quote.Bid,
                _ => null,
            };
            if (price != null)
                this.Fill(order, price.Value, pushes);
        }

        private void Fill(OrderData order, double price, List<Func<Task>> pushes)
        {
            var now = DateTimeOffset.UtcNow;
            order.Status = Filled;
            order.FillVolume = order.Size;
            order.UpdateTimestamp = now;
            var contract = this.Contract(order.ContractId);
            var account = this.data.Accounts.First(a => a.Id == order.AccountId);
            var trade = new TradeData { Id = ++this.lastId, AccountId = order.AccountId, ContractId = order.ContractId, CreationTimestamp = now.UtcDateTime, Price = price, Side = order.Side, Size = order.Size, OrderId = order.Id };

            // The account's net position in the contract: signed quantities, average price, realized PnL on reduce.
            var position = this.positions.FirstOrDefault(p => p.AccountId == order.AccountId && p.ContractId == order.ContractId);
            double held = position == null ? 0 : position.Type == 1 ? position.Size : -position.Size;
            double traded = order.Side == Buy ? order.Size : -order.Size;
            if (held != 0 && Math.Sign(held) != Math.Sign(traded))
            {
                double closed = Math.Min(Math.Abs(held), Math.Abs(traded));
                trade.ProfitAndLoss = (price - position.AveragePrice) * closed * Math.Sign(held) * contract.TickValue / contract.TickSize;
                account.Balance += trade.ProfitAndLoss.Value;
            }
            double after = held + traded;
            if (position != null && (after == 0 || Math.Sign(after) != Math.Sign(held)))
            {
                this.positions.Remove(position);
                pushes.Add(this.PushPosition(position, Deleted));
                position = null;
            }
            if (after != 0)
            {
                if (position == null)
                {
                    position = new PositionData { Id = ++this.lastId, AccountId = order.AccountId, ContractId = order.ContractId, CreationTimestamp = now, AveragePrice = price };
                    this.positions.Add(position);
                }
                else if (Math.Abs(after) > Math.Abs(held))
                    position.AveragePrice = (position.AveragePrice * Math.Abs(held) + price * Math.Abs(traded)) / Math.Abs(after);
                position.Type = after > 0 ? 1 : 2;
                position.Size = Math.Abs(after);
                pushes.Add(this.PushPosition(position, Updated));
            }
            var sibling = this.orders.FirstOrDefault(o => o.Id == order.LinkedOrderId && o.Status == Open);
            if (sibling != null)
            {
                sibling.Status = Cancelled;
                sibling.UpdateTimestamp = now;
                pushes.Add(this.PushOrder(sibling, Updated));
            }
            double opened = Math.Abs(after) - (Math.Sign(after) == Math.Sign(held) ? Math.Abs(held) : 0);
            if (opened > 0)
                this.PlaceBrackets(account, order, price, (int)opened, pushes);
            this.trades.Add(trade);
            pushes.Add(this.PushOrder(order, Updated));
            pushes.Add(() => this.user.Clients.Group("trades:" + trade.AccountId).SendAsync("GatewayUserTrade", new { Action = Added, Data = trade }));
            pushes.Add(() => this.user.Clients.Group("accounts").SendAsync("GatewayUserAccount", new { Action = Updated, Data = account }));
        }

        /// <summary>The account's automatic brackets for the quantity a fill opened: a stop loss and a take profit at the
        /// account's tick offsets from the fill price, one cancelling the other when it fills.</summary>
        private void PlaceBrackets(AccountData account, OrderData entry, double price, int size, List<Func<Task>> pushes)
        {
            double tick = this.Contract(entry.ContractId).TickSize, sign = entry.Side == Buy ? 1 : -1;
            var stop = account.StopLossTicks == null ? null : new OrderData { Type = Stop, StopPrice = price - sign * account.StopLossTicks * tick };
            var take = account.TakeProfitTicks == null ? null : new OrderData { Type = Limit, LimitPrice = price + sign * account.TakeProfitTicks * tick };
            var brackets = new[] { stop, take }.Where(b => b != null).ToList();
            foreach (var bracket in brackets)
            {
                bracket.Id = ++this.lastId;
                (bracket.AccountId, bracket.ContractId, bracket.Side, bracket.Size, bracket.Status) = (entry.AccountId, entry.ContractId, entry.Side == Buy ? 1 : Buy, size, Open);
                bracket.CreationTimestamp = bracket.UpdateTimestamp = DateTimeOffset.UtcNow;
                this.orders.Add(bracket);
            }
            if (brackets.Count == 2)
                (stop.LinkedOrderId, take.LinkedOrderId) = (take.Id, stop.Id);
            brackets.ForEach(b => pushes.Add(this.PushOrder(b, Added)));
        }

        private Func<Task> PushOrder(OrderData order, int action)
        {
            var copy = order.Copy();
            return () => this.user.Clients.Group("orders:" + copy.AccountId).SendAsync("GatewayUserOrder", new { Action = action, Data = copy });
        }

        private Func<Task> PushPosition(PositionData position, int action)
        {
            var copy = position.Copy();
            return () => this.user.Clients.Group("positions:" + copy.AccountId).SendAsync("GatewayUserPosition", new { Action = action, Data = copy });
        }

        private static void Send(List<Func<Task>> pushes)
        {
            foreach (var push in pushes)
                push().GetAwaiter().GetResult();
        }
    }

    public class OrderData
    {
        public long Id { get; set; }
        public int AccountId { get; set; }
        public string ContractId { get; set; }
        public int Status { get; set; }
        public int Type { get; set; }
        public int Side { get; set; }
        public int Size { get; set; }
        public double? LimitPrice { get; set; }
        public double? StopPrice { get; set; }
        public double? TrailPrice { get; set; }
        public double? FillVolume { get; set; }
        public long? LinkedOrderId { get; set; }
        public DateTimeOffset CreationTimestamp { get; set; }
        public DateTimeOffset UpdateTimestamp { get; set; }

        [System.Text.Json.Serialization.JsonIgnore]
        public double TrailDistance { get; set; }

        public OrderData Copy() => (OrderData)this.MemberwiseClone();
    }

    public class PositionData
    {
        public long Id { get; set; }
        public int AccountId { get; set; }
        public string ContractId { get; set; }
        public DateTimeOffset CreationTimestamp { get; set; }
        public int Type { get; set; }
        public double Size { get; set; }
        public double AveragePrice { get; set; }

        public PositionData Copy() => (PositionData)this.MemberwiseClone();
    }

    public class TradeData
    {
        public long Id { get; set; }
        public int AccountId { get; set; }
        public string ContractId { get; set; }
        public DateTime CreationTimestamp { get; set; }
        public double Price { get; set; }
        public double? ProfitAndLoss { get; set; }
        public double Fees { get; set; }
        public int Side { get; set; }
        public int Size { get; set; }
        public bool Voided { get; set; }
        public long OrderId { get; set; }
    }
}
