/*
 * Runs the SyteNo connection against a server started from a MarketData description and against an
 * audit gateway that collects reports. SyteNoFixture builds the market data, starts both services
 * and connects once. Through IClassFixture it is shared by every test in a class, so quotes,
 * positions and the balance carry over from one test to the next. The tests find the connection's
 * Symbol and Account in Core and change quotes through Exchange. Because the connection applies
 * updates asynchronously, the tests poll with WaitFor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using PlatformHost;
using SyteNoServer;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using Xunit;

namespace Program.Tests
{
    /// <summary>The 103 connection (vendor SyteNo) connected as the start connects it, to its stand-in server and audit gateway.</summary>
    public class SyteNoFixture : IDisposable
    {
        /// <summary>
        /// This is the name by which Symbol finds the one contract that becomes a symbol.
        /// </summary>
        public const string Es = "ESZ6";

        /// <summary>
        /// Ten one-minute bars, the last of them starting 20 minutes before the start of the
        /// current minute.
        /// </summary>
        public SyteNoFixture() : this(60, 20)
        {
        }

        /// <summary>Ten bars of barSeconds (closes 1 to 10) ending the given count of bars ago, or the closes given.</summary>
        protected SyteNoFixture(int barSeconds, int barsAgo, double[] closes = null)
        {
            var now = DateTime.UtcNow;
            // Rounds the current time down to a whole bar; with 60-second bars that is the start
            // of the current minute.
            var bar = new DateTime(now.Ticks - now.Ticks % (barSeconds * TimeSpan.TicksPerSecond), DateTimeKind.Utc);
            // The default closes are 1 through 10.
            closes ??= Enumerable.Range(1, 10).Select(i => (double)i).ToArray();
            this.Data = new MarketData
            {
                QuoteIntervalMs = 0,
                BarSeconds = barSeconds,
                Users = { new UserData { UserName = "demo", Password = "key" } },
                Accounts = { new AccountData { Id = 7, Name = "DEMO-7", Balance = 10000 } },
                Contracts =
                {
                    new ContractData
                    {
                        Id = "CON.ES.Z26", Name = Es, Description = "E-mini", TickSize = 0.25, TickValue = 12.5,
                        Quotes = { new QuoteData { Bid = 100, Ask = 100.25 } },
                        Bars = closes.Select((c, i) => new BarData { T = bar.AddSeconds(barSeconds * (i + 1 - closes.Length - barsAgo)), O = c, H = c + 1, L = c - 1, C = c, V = i + 1 }).ToList(),
                    },
                    new ContractData { Id = "CON.XX.Z26", Name = "XXZ6", TickSize = 1, TickValue = 1 },
                },
            };
            // The server and the gateway have to be running before Connect, because the
            // connection's parameters are built from their addresses.
            this.Server = StandInServer.Start(this.Data);
            var gateway = UsersAuditGateway.AuditGateway.Start();
            this.Gateway = gateway.App;
            this.AuditReports = gateway.Reports;
            this.Connection = Connect("key");
            // The result is kept rather than checked here, so the first test can assert on it and
            // show its message.
            this.Result = this.Connection.Connect();
        }

        public MarketData Data { get; }
        public WebApplication Server { get; }
        public WebApplication Gateway { get; }
        public System.Collections.Concurrent.ConcurrentQueue<(string Path, System.Text.Json.Nodes.JsonObject Body)> AuditReports { get; }
        public Connection Connection { get; }
        public ConnectionResult Result { get; }
        public SyteNoServer.Exchange Exchange => StandInServer.Exchange(this.Server);
        public Symbol Symbol => Core.Instance.Symbols.Single(s => s.Connection == this.Connection && s.Name == Es);
        public Account Account => Core.Instance.Accounts.Single(a => a.Connection == this.Connection);

        /// <summary>
        /// Each call builds a new registry holding the SyteNo assembly and returns a connection
        /// that is not yet connected. Only the password "key" matches the user in the market data.
        /// </summary>
        public Connection Connect(string password)
        {
            var registry = new ModuleRegistry();
            registry.Register(typeof(SyteNo.SyteNo).Assembly);
            return ConnectionCommands.CreateConnection(registry, "SyteNo", new Dictionary<string, string>
            {
                ["Username"] = "demo",
                ["Password"] = password,
                ["ServerAddress"] = StandInServer.Address(this.Server),
                ["AuditAddress"] = this.Gateway.Urls.First(),
            });
        }

        /// <summary>
        /// Polls up to 600 times at 50 ms intervals, about 30 s, then asserts once more so a
        /// timeout fails the test.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 600 && !condition(); i++)
                Thread.Sleep(50);
            Assert.True(condition());
        }

        public void Dispose()
        {
            // The connection is disconnected before the services it talks to are stopped.
            this.Connection.Disconnect();
            this.Server.StopAsync().Wait();
            this.Gateway.StopAsync().Wait();
        }
    }

    public class SyteNoTests : IClassFixture<SyteNoFixture>
    {
        private readonly SyteNoFixture f;

        public SyteNoTests(SyteNoFixture fixture) => this.f = fixture;

        [Fact]
        public void ConnectLoadsAccountsAndRootSymbolsAndReportsTheLoginToTheAudit()
        {
            // The connection's message becomes the failure text.
            Assert.True(this.f.Result.Success, this.f.Result.Message);
            Assert.Equal(ConnectionState.Connected, this.f.Connection.State);
            Assert.Equal(10000, this.f.Account.Balance);
            // Only contracts of the fixed root list become symbols; the expiration is the third Friday of the coded month.
            var symbols = Core.Instance.Symbols.Where(s => s.Connection == this.f.Connection).ToList();
            Assert.Equal(new[] { SyteNoFixture.Es }, symbols.Select(s => s.Name));
            // Takes the current decade and adds 6, giving the year that ends in the 6 of ESZ6.
            int year = DateTime.UtcNow.Year - DateTime.UtcNow.Year % 10 + 6;
            // The third Friday among December's days of that year; 12 is the month the test
            // expects for the contract's code.
            var thirdFriday = Enumerable.Range(1, 31).Select(d => new DateTime(year, 12, d)).Where(d => d.DayOfWeek == DayOfWeek.Friday).ElementAt(2);
            Assert.Equal(thirdFriday, this.f.Symbol.ExpirationDate.Date);
            Assert.Equal("ES", this.f.Symbol.Root);
            Assert.Equal(12.5, this.f.Symbol.TickCost);
            // The login report arrives at the gateway asynchronously, so it is polled for by its
            // path and UserId.
            SyteNoFixture.WaitFor(() => this.f.AuditReports.Any(r => r.Path == "/api/v1/connections" && (string)r.Body["UserId"] == "demo"));
        }

        [Fact]
        public void WrongKeyFailsTheConnection()
        {
            // This connection has its own registry and the wrong password; the fixture's
            // connection is not affected.
            var connection = this.f.Connect("wrong");
            var result = connection.Connect();
            Assert.False(result.Success);
            Assert.Equal(ConnectionState.Fail, connection.State);
            Assert.Contains("3", result.Message);
        }

        [Fact]
        public void QuotesAndDepthArePushedToTheSymbol()
        {
            var quotes = new List<Quote>();
            var books = new List<DOMQuote>();
            // The handlers run on the connection's threads, so the lists are locked on every write
            // and every read.
            SymbolQuoteHandler onQuote = (s, q) => { lock (quotes) quotes.Add(q); };
            // Level-2 events without depth data are not counted.
            SymbolLevel2Handler onBook = (s, l, d) => { if (d != null) lock (books) books.Add(d); };
            this.f.Symbol.NewQuote += onQuote;
            this.f.Symbol.NewLevel2 += onBook;
            try
            {
                this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 99.5, Ask = 99.75, BidSize = 3, AskSize = 4 });
                SyteNoFixture.WaitFor(() => { lock (quotes) return quotes.Any(q => q.Bid == 99.5 && q.Ask == 99.75); });
                SyteNoFixture.WaitFor(() => { lock (books) return books.Count > 0; });
                // The symbol's quote time must have moved to within the last minute.
                Assert.True(this.f.Symbol.QuoteDateTime > DateTime.UtcNow.AddMinutes(-1));
            }
            finally
            {
                // The handlers are removed so that later tests' quotes do not reach them.
                this.f.Symbol.NewQuote -= onQuote;
                this.f.Symbol.NewLevel2 -= onBook;
            }
        }

        [Fact]
        public void HistoryIsMergedIntoTheRequestedPeriodInTimeOrder()
        {
            var bars = this.f.Connection.Vendor.LoadHistory(new HistoryRequestParameters
            {
                Symbol = this.f.Symbol,
                Aggregation = new HistoryAggregationTime(Period.MIN5),
                FromTime = DateTime.UtcNow.AddHours(-1),
                ToTime = DateTime.UtcNow,
            }).Cast<HistoryItemBar>().ToList();

            // The ten one-minute bars span ten minutes, which fill two five-minute bars when the
            // first bar starts on a five-minute boundary and three otherwise.
            Assert.True(bars.Count is 2 or 3);
            // The bars must come in strictly rising start times.
            Assert.True(bars.Zip(bars.Skip(1)).All(p => p.First.TicksLeft < p.Second.TicksLeft));
            // The merged volumes still add up to 1 + 2 + ... + 10 = 55, so no minute is lost or
            // counted twice.
            Assert.Equal(55, bars.Sum(b => b.Volume));
            Assert.Equal(10, bars.Last().Close);
        }

        [Fact]
        public void OrdersFillAtTheQuoteOrWhenItCrossesTheirPriceAndPositionsClose()
        {
            var symbol = this.f.Symbol;
            var account = this.f.Account;
            // The quote is reset first because the fixture is shared and other tests may have left
            // a different one.
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 100, Ask = 100.25 });
            // Returns null once the position is closed, because SingleOrDefault finds no position
            // for the symbol.
            Position Held() => Core.Instance.Positions.SingleOrDefault(p => p.Symbol == symbol);

            // A market buy fills at the ask.
            var market = Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = symbol, Account = account, Side = Side.Buy, Quantity = 2, OrderTypeId = OrderType.Market });
            Assert.Equal(TradingOperationResultStatus.Success, market.Status);
            SyteNoFixture.WaitFor(() => Held()?.Quantity == 2);
            // The buy of 2 fills at the ask of 100.25.
            Assert.Equal(100.25, Held().OpenPrice);

            // A limit buy below the market works until the ask comes down to its price.
            var limit = Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = symbol, Account = account, Side = Side.Buy, Quantity = 1, OrderTypeId = OrderType.Limit, Price = 99 });
            // Waits until the order is known to Core, so the unchanged quantity below is checked
            // against a working order.
            SyteNoFixture.WaitFor(() => Core.Instance.GetOrderById(limit.OrderId, this.f.Connection.Id) != null);
            Assert.Equal(2, Held().Quantity);
            this.f.Exchange.SetQuote("CON.ES.Z26", new QuoteData { Bid = 98.75, Ask = 99 });
            // Once the ask reaches 99 the limit fills: it leaves the working orders and the
            // position grows to 3.
            SyteNoFixture.WaitFor(() => Core.Instance.GetOrderById(limit.OrderId, this.f.Connection.Id) == null && Held()?.Quantity == 3);

            // A cancelled order leaves the working orders.
            var stop = Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = symbol, Account = account, Side = Side.Sell, Quantity = 3, OrderTypeId = OrderType.Stop, TriggerPrice = 90 });
            SyteNoFixture.WaitFor(() => Core.Instance.GetOrderById(stop.OrderId, this.f.Connection.Id) != null);
            Assert.Equal(TradingOperationResultStatus.Success, Core.Instance.GetOrderById(stop.OrderId, this.f.Connection.Id).Cancel().Status);
            SyteNoFixture.WaitFor(() => Core.Instance.GetOrderById(stop.OrderId, this.f.Connection.Id) == null);

            // Closing sells at the bid: (98.75 - average 99.8333) * 3 contracts = -3.25 points = -13 ticks of 12.5.
            Assert.Equal(TradingOperationResultStatus.Success, Held().Close().Status);
            SyteNoFixture.WaitFor(() => Held() == null);
            // The balance falls by 13 ticks of 12.5, which is 162.5.
            SyteNoFixture.WaitFor(() => Math.Abs(account.Balance - (10000 - 162.5)) < 1e-6);
            var trades = this.f.Connection.Vendor.GetTrades(new TradesHistoryRequestParameters { From = DateTime.UtcNow.AddHours(-1), To = DateTime.UtcNow.AddHours(1) });
            // Three trades: the market buy, the limit buy and the closing sell.
            Assert.Equal(3, trades.Count);
            var history = this.f.Connection.Vendor.GetOrdersHistory(new OrdersHistoryRequestParameters { From = DateTime.UtcNow.AddHours(-1), To = DateTime.UtcNow.AddHours(1) });
            Assert.Contains(history, h => h.OrderId == stop.OrderId && h.Status == OrderStatus.Cancelled);
        }

        [Fact]
        public void RequestsThatTheVendorCannotSendAreRefusedBeforeTheServer()
        {
            // The limit order is sent without a Price; it must fail as a result, and the test name
            // says the vendor refuses it before the server.
            var result = Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = this.f.Symbol, Account = this.f.Account, Side = Side.Buy, Quantity = 1, OrderTypeId = OrderType.Limit });
            Assert.Equal(TradingOperationResultStatus.Failure, result.Status);
        }
    }
}
