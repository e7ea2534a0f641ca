/*
 * Tests the market replay chain in parts. The tick saver writes played quotes to history storage
 * on a background task and serves those not yet saved from memory. An emulator vendor subclass
 * plays queued order books through clearing and then serves the book. Separate tests cover the
 * clearing manager's day-end rule, the backtest result connection, the console backtest
 * connection, the replay command over a live server, and the replay session and panel. Connect
 * registers each vendor, preferring the type's own metadata, and applies settings before
 * connecting. Every time derives from Start, and files go to fresh folders under the temp path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using EmulatorBasedHelper;
using EmulatorBasedHelper.CustomMessages;
using MarketReplayVendor.QuotesSaveManager;
using TradingEmulator;
using TradingEmulator.Clearing;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.History.Storage;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.Utils;
using TradingPlatform.BusinessLayer.Utils.Storage;
using TradingPlatform.BusinessLayer.Utils.UserTradesLocalStorage;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Market replay (073). Its vendor ends the process in its static constructor (signature and
    /// assembly identity checks), so its jobs are tested behind it: the save managers that keep the
    /// played quotes as the replay's history, and the engine parts that its replay loop calls
    /// (ProcessClearing, ProcessNewDom, the progress and end messages to the platform).
    /// </summary>
    public class ReplayTests
    {
        /// <summary>
        /// Set at 15:00 UTC, so session hours such as 14:00 to 21:00 can be checked against offsets
        /// like five hours (20:00).
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 3, 4, 15, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void PlayedQuotesAreSavedInBatchesAndTheUnsavedOnesStayReadableAsHistory()
        {
            var storage = new HistoryStorage();
            var saver = new TickQuotesSaver("ES", storage);
            using var cancellation = new CancellationTokenSource();
            // The save task runs in the background until the token is cancelled. Quotes added
            // below reach storage only after a delay, so the test polls for them.
            saver.StartSaveTask(cancellation.Token);
            // The bound is inclusive: 10001 quotes, one millisecond apart, all within the first
            // 10.001 seconds and so inside the one-minute request.
            for (int i = 0; i <= 10000; i++)
                saver.AddQuote(new Quote("ES", 100, 1, 100.25, 2, Start.AddMilliseconds(i)));

            var request = new HistoryRequestParameters { SymbolId = "ES", Aggregation = new HistoryAggregationTick(HistoryType.BidAsk), FromTime = Start, ToTime = Start.AddMinutes(1) };
            var deadline = DateTime.UtcNow.AddSeconds(10);
            // Polls every 10 ms, for up to ten seconds, until all 10001 ticks load from storage.
            while (storage.Load(request, out _).Sum(i => i.History.Count) < 10001 && DateTime.UtcNow < deadline)
                Thread.Sleep(10);
            Assert.Equal(10001, storage.Load(request, out _).Sum(i => i.History.Count));

            saver.AddQuote(new Quote("ES", 101, 1, 101.25, 2, Start.AddSeconds(20)));
            saver.AddQuote(new Quote("ES", 102, 1, 102.25, 2, Start.AddSeconds(40)));
            // Quotes not yet saved are still served from memory. Asked for 20 s to 40 s, only the
            // 20-second quote comes back, not the one at the range's end time.
            var unsaved = saver.GetNotSavedQuotesAsHistory(Start.AddSeconds(20), Start.AddSeconds(40)).History.Cast<HistoryItemTick>().ToList();
            var tick = Assert.Single(unsaved);
            Assert.Equal((101, 101.25), (tick.Bid, tick.Ask));
            // Stops the background save task before the token source is disposed at the end of the
            // method.
            cancellation.Cancel();
        }

        /// <summary>
        /// The engine as the market replay plays it: each recorded order book is cleared, then served.
        /// </summary>
        private sealed class ReplayingVendor : TradeServerEmulatorVendorSelfQuoteGenerator
        {
            /// <summary>
            /// The platform creates the vendor through the registered factory, so the constructor
            /// publishes each new instance here for the test to reach.
            /// </summary>
            public static ReplayingVendor Last;
            /// <summary>
            /// Set once the queue has been played out with a book later than Start. It tells the
            /// test that the last book, and the clearing before it, have been processed.
            /// </summary>
            public readonly ManualResetEventSlim Played = new ManualResetEventSlim();
            /// <summary>
            /// Books waiting to be played. Play fills the queue from the test thread and the loop
            /// empties it, so both touch it only under its lock.
            /// </summary>
            private readonly Queue<QuotesHolder> records = new Queue<QuotesHolder>();

            public ReplayingVendor() => Last = this;

            /// <summary>
            /// Returns a different name on every access.
            /// </summary>
            protected override string VendorName => "ReplayTests " + Guid.NewGuid().ToString("N");

            public void Play(params QuotesHolder[] holders)
            {
                lock (this.records)
                    foreach (var holder in holders)
                        this.records.Enqueue(holder);
            }

            public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
            {
                // Before the base connect, the data source gets one ES symbol with a lot size of
                // 50 and one account of 10000. ES also gets a Close clearing manager with a 14:00
                // to 21:00 session.
                this.dataSource.Reload(new SnapshotData
                {
                    SymbolMessages = new List<MessageSymbol> { new MessageSymbol("ES") { Name = "ES", QuotingCurrencyAssetID = "USD", LotSize = 50 } },
                    AccountMessages = new List<MessageAccount> { new MessageAccount { AccountId = "A1", AccountName = "A1", AssetId = "USD", Balance = 10000 } },
                });
                this.clearingManagers["ES"] = ClearingManagerBase.Create(new ClearingParameters { ClearingType = ClearingType.Close }, new MessageSessionsContainer
                {
                    Id = "S",
                    Sessions = new List<Session> { new Session { OpenTime = TimeSpan.FromHours(14), CloseTime = TimeSpan.FromHours(21) } },
                });
                return base.Connect(connectRequestParameters);
            }

            /// <summary>
            /// Plays at most one book per loop pass. An empty queue returns at once, and the loop
            /// comes back after the 1 ms delay.
            /// </summary>
            protected override void MainSimulationLoopProcess(CancellationToken token)
            {
                QuotesHolder holder = null;
                lock (this.records)
                    if (this.records.Count > 0)
                        holder = this.records.Dequeue();
                if (holder == null)
                    return;
                // Clearing runs on the new book's time before that book is served, so a day end
                // settles at the previous quote. Here the 21:30 book triggers the close at the
                // 20:00 bid of 101, not at its own 104.
                this.ProcessClearing(holder.Dom);
                this.ProcessNewDom(holder);
                lock (this.records)
                    if (this.records.Count == 0 && holder.Dom.QuoteTime > Start)
                    {
                        this.PushMessage(new CustomMessageAllQuotesHaveBeenSent());
                        this.Played.Set();
                    }
            }

            /// <summary>
            /// Waits 1 ms between loop passes, or less if the token is cancelled.
            /// </summary>
            protected override void DelayMainSimulationLoopProcess(CancellationToken token) => token.WaitHandle.WaitOne(1);

            /// <summary>
            /// Quote, last and mark saves have empty bodies, so playing books writes nothing to a
            /// database.
            /// </summary>
            protected override void SaveQuote1ToDb(Quote quote)
            {
            }

            protected override void SaveQuote3ToDb(Last last)
            {
            }

            protected override void SaveMarkToDb(Mark mark)
            {
            }
        }

        /// <summary>
        /// A one-level book for ES: one bid and one ask, each of size 5, at the given prices and
        /// time.
        /// </summary>
        private static QuotesHolder Book(DateTime time, double bid, double ask) => new QuotesHolder
        {
            Dom = new DomWrapper
            {
                SymbolId = "ES",
                QuoteTime = time,
                Bids = new List<PriceLevelItem> { new PriceLevelItem { Id = "b", Price = bid, Size = 5 } },
                Asks = new List<PriceLevelItem> { new PriceLevelItem { Id = "a", Price = ask, Size = 5 } },
            },
        };

        [Fact]
        public void ReplayedBooksFillOrdersAndTheDayEndClosesThePositionAtTheLastQuote()
        {
            var received = new List<CustomMessage>();
            Action<CustomMessage> handler = m => { lock (received) received.Add(m); };
            // Subscribes before connecting, so the end message the vendor pushes cannot be missed.
            Core.Instance.SubscribeToCustomMessages(handler, new[] { CustomMessageAllQuotesHaveBeenSent.MessageType });
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = nameof(ReplayingVendor) }, () => new ReplayingVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = nameof(ReplayingVendor), VendorName = nameof(ReplayingVendor) });
            Assert.True(connection.Connect().Success);
            try
            {
                var vendor = ReplayingVendor.Last;
                // The first book, at 15:00 inside the session, sets the ask to 100. The symbol is
                // polled for that ask before ordering, so the market buy fills at 100.
                vendor.Play(Book(Start, 99.75, 100));
                var deadline = DateTime.UtcNow.AddSeconds(20);
                while (connection.GetSymbol("ES")?.Ask != 100 && DateTime.UtcNow < deadline)
                    Thread.Sleep(5);
                // A market buy of 2 lots at the ask of 100 opens one position.
                var result = vendor.PlaceOrder(new PlaceOrderRequestParameters { AccountId = "A1", SymbolId = "ES", Side = Side.Buy, Quantity = 2, OrderTypeId = OrderType.Market });
                Assert.Equal(TradingOperationResultStatus.Success, result.Status);
                Assert.Single(vendor.GetPositions(CancellationToken.None));

                // Books at 20:00 (bid 101) and 21:30 (bid 104). The second lies past the 21:00
                // close, so clearing closes the position before that book is served. The test
                // waits for two trades: the opening buy and the closing sell.
                vendor.Play(Book(Start.AddHours(5), 101, 101.25), Book(Start.AddHours(6.5), 104, 104.25));
                while (vendor.GetTrades(new TradesHistoryRequestParameters()).Count < 2 && DateTime.UtcNow < deadline)
                    Thread.Sleep(5);
                Assert.True(vendor.Played.Wait(TimeSpan.FromSeconds(10)));

                Assert.Empty(vendor.GetPositions(CancellationToken.None));
                var close = vendor.GetTrades(new TradesHistoryRequestParameters()).Last();
                Assert.Equal((Side.Sell, 101.0, 2.0), (close.Side, close.Price, close.Quantity));
                // Worked number: (101 − 100) × 2 lots × lot size 50 = 100 gross on the closing
                // sell.
                Assert.Equal(100, close.GrossPnl.Value);
                lock (received)
                    Assert.Contains(received, m => m is CustomMessageAllQuotesHaveBeenSent && m.ConnectionId == connection.Id);
            }
            finally
            {
                // Unsubscribed in the finally block, so end messages from later tests do not land
                // in this list.
                Core.Instance.UnsubscribeFromCustomMessages(handler);
                connection.Disconnect();
            }
        }

        [Fact]
        public void ClearingIsDueOnceForEachDayEndThatTheQuotesPass()
        {
            // Two back-to-back sessions, 8:00 to 16:00 and 16:00 to 20:00, make the day end at
            // 20:00 UTC, five hours after Start.
            var manager = ClearingManagerBase.Create(new ClearingParameters { ClearingType = ClearingType.Swap }, new MessageSessionsContainer
            {
                Sessions = new List<Session> { new Session { OpenTime = TimeSpan.FromHours(8), CloseTime = TimeSpan.FromHours(16) }, new Session { OpenTime = TimeSpan.FromHours(16), CloseTime = TimeSpan.FromHours(20) } },
            });
            // The None clearing type yields no manager at all.
            Assert.Null(ClearingManagerBase.Create(new ClearingParameters { ClearingType = ClearingType.None }, null));
            // Traced: 15:00 and 19:54 come before the 20:00 day end and are not due, while 20:00
            // is. At 21:00 the same day end was already reported, so it is not due again. Three
            // days later a new day end has passed and is due once, and an hour after that it is
            // not.
            Assert.False(manager.IsClearingDue(Start));
            Assert.False(manager.IsClearingDue(Start.AddHours(4.9)));
            Assert.True(manager.IsClearingDue(Start.AddHours(5)));
            Assert.False(manager.IsClearingDue(Start.AddHours(6)));
            Assert.True(manager.IsClearingDue(Start.AddDays(3)));
            Assert.False(manager.IsClearingDue(Start.AddDays(3).AddHours(1)));
        }

        /// <summary>
        /// The broker connection whose symbol a backtest ran on: it serves the symbol's one-minute bars.
        /// </summary>
        private class RealVendor : Vendor
        {
            /// <summary>
            /// One symbol with a 0.25 tick worth 12.5, lots from 1 to 100 in steps of 1, and
            /// last-price history.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("ES") { Name = "ES", ExchangeId = "CME", QuotingCurrencyAssetID = "USD", VariableTickList = new List<VariableTick> { new VariableTick(0.25, 12.5) }, MinLot = 1, MaxLot = 100, LotStep = 1, HistoryType = HistoryType.Last },
            };

            public override IList<MessageExchange> GetExchanges(CancellationToken token) => new List<MessageExchange> { new MessageExchange { Id = "CME", ExchangeName = "CME" } };

            /// <summary>
            /// Allows only one-minute time bars of last prices and no tick history.
            /// </summary>
            public override HistoryMetadata GetHistoryMetadata(CancellationToken cancelationToken) => new HistoryMetadata
            {
                AllowedAggregations = new[] { HistoryAggregation.TIME },
                AllowedPeriodsHistoryAggregationTime = new[] { Period.MIN1 },
                AllowedHistoryTypesHistoryAggregationTime = new[] { HistoryType.Last },
                AllowedHistoryTypesHistoryAggregationTick = new HistoryType[0],
            };

            /// <summary>
            /// Returns the same five bars for any request. Each bar is one minute from Start onward
            /// and ends one tick before the next begins, with prices rising by 1 per bar.
            /// </summary>
            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters) =>
                Enumerable.Range(0, 5).Select(i => (IHistoryItem)new HistoryItemBar { TicksLeft = Start.AddMinutes(i).Ticks, TicksRight = Start.AddMinutes(i + 1).Ticks - 1, Open = 100 + i, High = 101 + i, Low = 99 + i, Close = 100.5 + i, Volume = 3 }).ToList();
        }

        /// <summary>
        /// When the vendor type has a static GetVendorMetaData, its metadata and name are used, so
        /// the connection settings it declares exist. Otherwise a bare metadata with the given name
        /// is used. The settings callback edits the connection's settings before any Connect call.
        /// </summary>
        private static Connection Connect<T>(string name, Func<T> create, Action<IList<SettingItem>> settings = null) where T : Vendor
        {
            var metaData = typeof(T).GetMethod("GetVendorMetaData")?.Invoke(null, null) as VendorMetaData ?? new VendorMetaData { VendorName = name };
            Core.Instance.Connections.RegisterVendor(metaData, () => create());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = metaData.VendorName });
            settings?.Invoke(connection.Info.Settings);
            return connection;
        }

        [Fact]
        public void BacktestResultConnectionShowsTheSnapshotTheStoredTradesAndTheRealSymbolsBars()
        {
            // Registers the SQLite trade and order storage modules so that the local storages
            // created below, and those opened by the result connection, have an implementation.
            new PlatformHost.ModuleRegistry().Register(typeof(SQLiteUserTradesLocalStorage.SQLiteUserTradesLocalStorage).Assembly);
            new PlatformHost.ModuleRegistry().Register(typeof(SQLiteOrdersHistoryLocalStorage.SQLiteOrdersHistoryLocalStorage).Assembly);
            var folder = Path.Combine(Path.GetTempPath(), "ReplayTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The result folder needs Snapshot.xml, UserTrades.bin and OrdersHistory.bin. The
            // snapshot carries the symbol, the exchange, an account with 10250 and one open buy at
            // 101.
            Serializer.SerializeXML(Path.Combine(folder, "Snapshot.xml"), new IXElementSerialization[]
            {
                new SnapshotData
                {
                    SymbolMessages = new List<MessageSymbol> { new MessageSymbol("ES") { Name = "ES", QuotingCurrencyAssetID = "USD", ExchangeId = "CME" } },
                    Exchanges = new List<MessageExchange> { new MessageExchange { Id = "CME", ExchangeName = "CME" } },
                    AccountMessages = new List<MessageAccount> { new MessageAccount { AccountId = "BT-1", AccountName = "BT-1", AssetId = "USD", Balance = 10250 } },
                    PositionMessages = new List<MessageOpenPosition> { new MessageOpenPosition("ES") { PositionId = "P1", AccountId = "BT-1", Side = Side.Buy, Quantity = 1, OpenPrice = 101, OpenTime = Start.AddMinutes(2) } },
                },
            });
            var trade = new MessageTrade { TradeId = "T1", AccountId = "BT-1", SymbolId = "ES", OrderId = "O1", Side = Side.Buy, Price = 101, Quantity = 1, DateTime = Start.AddMinutes(2) };
            var trades = UsersTradesStorage.CreateLocalStorage();
            trades.Connect(Path.Combine(folder, "UserTrades.bin"));
            trades.Save(new UserTradesInterval { Interval = new Interval<DateTime>(Start, Start.AddHours(1)), Trades = new List<MessageTrade> { trade } });
            trades.Disconnect();
            var orders = OrdersHistoryStorage.CreateLocalStorage();
            orders.Connect(Path.Combine(folder, "OrdersHistory.bin"));
            // The orders storage is connected and then disconnected with nothing saved, which
            // leaves an empty orders file for the result connection.
            orders.Disconnect();

            // The real connection is connected first, because its ES symbol is handed to the
            // result connection's Symbols setting as the source of bars.
            var real = Connect(nameof(RealVendor), () => new RealVendor());
            Assert.True(real.Connect().Success);
            var result = Connect(nameof(BacktestResultVendor), () => new BacktestResultVendor.BacktestResultVendor(), settings =>
            {
                settings.GetItemByName("ResultPath").Value = folder;
                settings.GetItemByName("Symbols").Value = new Dictionary<string, Symbol> { ["ES"] = real.GetSymbol("ES") };
            });
            try
            {
                Assert.True(result.Connect().Success);
                Assert.Equal(10250, Core.Instance.Accounts.Single(a => a.Connection == result).Balance);
                Assert.Equal("CME", Assert.Single(result.Exchanges).Id);
                Assert.Equal(101, Core.Instance.Positions.Single(p => p.Connection == result).OpenPrice);
                var symbol = result.GetSymbol("ES");
                Assert.NotNull(symbol);
                // The five bars come from RealVendor.LoadHistory, one per minute from Start; the
                // snapshot itself holds no bars.
                var bars = symbol.GetHistory(new HistoryAggregationTime(Period.MIN1, HistoryType.Last), Start, Start.AddMinutes(5));
                Assert.Equal(5, bars.Count);
                var stored = Assert.Single(result.Vendor.GetTrades(new TradesHistoryRequestParameters { From = Start, To = Start.AddHours(1) }));
                Assert.Equal(("T1", 101.0), (stored.TradeId, stored.Price));
                // Nothing was saved to the orders file, so the result's orders history is empty.
                Assert.Empty(result.Vendor.GetOrdersHistory(new OrdersHistoryRequestParameters { From = Start, To = Start.AddHours(1) }));
            }
            finally
            {
                result.Disconnect();
                real.Disconnect();
            }
        }

        [Fact]
        public void ReplayCachesSeveralSymbolsAndShowsTheTradesThatAResultKeeps()
        {
            // The registry handed to the Replay command knows the server vendor, the result vendor
            // and both SQLite storages.
            var registry = new PlatformHost.ModuleRegistry();
            foreach (var type in new[] { typeof(SyteNo.SyteNo), typeof(BacktestResultVendor.BacktestResultVendor), typeof(SQLiteUserTradesLocalStorage.SQLiteUserTradesLocalStorage), typeof(SQLiteOrdersHistoryLocalStorage.SQLiteOrdersHistoryLocalStorage) })
                registry.Register(type.Assembly);
            var data = new SyteNoServer.MarketData { QuoteIntervalMs = 0, BarSeconds = 60, Users = { new SyteNoServer.UserData { UserName = "demo", Password = "key" } }, Accounts = { new SyteNoServer.AccountData { Id = 7, Name = "DEMO-7", Balance = 10000 } } };
            foreach (var (id, name) in new[] { ("CON.ES.Z26", "ESZ6"), ("CON.NQ.Z26", "NQZ6") })
                data.Contracts.Add(new SyteNoServer.ContractData { Id = id, Name = name, TickSize = 0.25, TickValue = 5, Quotes = { new SyteNoServer.QuoteData { Bid = 100, Ask = 100.25 } }, Bars = Enumerable.Range(0, 3).Select(i => new SyteNoServer.BarData { T = Start.AddMinutes(i), O = 100, H = 101, L = 99, C = 100.5, V = 2 }).ToList() });
            var server = SyteNoServer.StandInServer.Start(data);
            var audit = UsersAuditGateway.AuditGateway.Start().App;
            // The folder of an earlier, longer run: its quote cache, and a result that keeps its trades.
            var folder = Path.Combine(Path.GetTempPath(), "ReplayTests", Guid.NewGuid().ToString("N"));
            // The folder already holds a cache of 1000 quotes for a STALE symbol, plus a result
            // subfolder whose trade store keeps one sell of 2 at 100.5. The run must still report
            // trades for both requested symbols and list the stored trade.
            Directory.CreateDirectory(Path.Combine(folder, "result"));
            using (var stale = File.Create(Path.Combine(folder, "quotes_cache.bin")))
                for (int i = 0; i < 1000; i++)
                    ProtoBuf.Serializer.SerializeWithLengthPrefix(stale, new QuotesHolder { Last = new Last("STALE", 1, 1, Start) }, ProtoBuf.PrefixStyle.Base128);
            var trades = UsersTradesStorage.CreateLocalStorage();
            trades.Connect(Path.Combine(folder, "result", "UserTrades.bin"));
            trades.Save(new UserTradesInterval { Interval = new Interval<DateTime>(Start, Start.AddHours(1)), Trades = new List<MessageTrade> { new MessageTrade { TradeId = "T9", AccountId = "BT-1", SymbolId = "ES", OrderId = "O9", Side = Side.Sell, Price = 100.5, Quantity = 2, DateTime = Start.AddMinutes(1) } } });
            trades.Disconnect();
            var output = new StringWriter();
            var console = Console.Out;
            // Console output is captured for the assertions. It is restored in the finally block,
            // together with stopping the server and the audit app.
            Console.SetOut(output);
            try
            {
                // Replay must return 0. Its arguments name the vendor, the credentials, the server
                // and audit addresses, both symbols, a three-minute window, the folder and the
                // result folder.
                Assert.Equal(0, PlatformHost.EmulatorCommands.Replay(registry, new[]
                {
                    "SyteNo", "Username=demo", "Password=key", "ServerAddress=" + SyteNoServer.StandInServer.Address(server), "AuditAddress=" + audit.Urls.First(),
                    "symbol=ESZ6,NQZ6", "from=" + Start.ToString("o"), "to=" + Start.AddMinutes(3).ToString("o"), "folder=" + folder, "result=" + Path.Combine(folder, "result"),
                }));
            }
            finally
            {
                Console.SetOut(console);
                server.StopAsync().Wait();
                audit.StopAsync().Wait();
            }
            Assert.Contains(" ESZ6 trade ", output.ToString());
            Assert.Contains(" NQZ6 trade ", output.ToString());
            // The stored result trade appears as saved above: ES, Sell, 2 at 100.5.
            Assert.Contains("result trade: ES Sell 2 @ 100.5", output.ToString());
        }

        [Fact]
        public void BacktestResultConnectionFailsWithoutItsFilesOrItsSymbols()
        {
            var folder = Path.Combine(Path.GetTempPath(), "ReplayTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // A folder without Snapshot.xml fails with the snapshot message. A connection with no
            // ResultPath at all fails with its own message.
            var connection = Connect("BacktestResultVendor missing files", () => new BacktestResultVendor.BacktestResultVendor(), settings => settings.GetItemByName("ResultPath").Value = folder);
            Assert.Equal("Cannot find snapshot file", connection.Connect().Message);
            var missing = Connect("BacktestResultVendor no path", () => new BacktestResultVendor.BacktestResultVendor());
            Assert.Equal("ResultPath is not specified", missing.Connect().Message);
        }

        [Fact]
        public void ConsoleBacktestConnectionPlaysTheQuoteCacheAndShowsTheResult()
        {
            var folder = Path.Combine(Path.GetTempPath(), "ReplayTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Four last-price quotes at 100 to 103, one per minute from Start, each framed by a
            // base-128 length prefix.
            var cache = Path.Combine(folder, "quotes_cache.bin");
            using (var file = File.Create(cache))
                for (int i = 0; i < 4; i++)
                    ProtoBuf.Serializer.SerializeWithLengthPrefix(file, new QuotesHolder { Last = new Last("ES", 100 + i, 2, Start.AddMinutes(i)) }, ProtoBuf.PrefixStyle.Base128);
            var snapshot = new SnapshotData
            {
                SymbolMessages = new List<MessageSymbol> { new MessageSymbol("ES") { Name = "ES", QuotingCurrencyAssetID = "USD", LotSize = 50 } },
                AccountMessages = new List<MessageAccount> { new MessageAccount { AccountId = "BT-2", AccountName = "BT-2", AssetId = "USD", Balance = 5000 } },
            };
            var ended = new ManualResetEventSlim();
            Action<CustomMessage> onEnd = m => ended.Set();
            Core.Instance.SubscribeToCustomMessages(onEnd, new[] { CustomMessageAllQuotesHaveBeenSent.MessageType });
            // Port 0 lets the operating system pick a free port. The connection learns the actual
            // port through its start options.
            using var console = new BacktestingConsole.BacktestingConsoleServer("127.0.0.1", 0);
            var connection = Connect(nameof(ConsoleConnectVendor), () => new ConsoleConnectVendor.ConsoleConnectVendor(), settings =>
            {
                settings.GetItemByName("Snapshot path").Value = snapshot;
                settings.GetItemByName("Quotes cache path").Value = cache;
                settings.GetItemByName("From").Value = Start;
                settings.GetItemByName("To").Value = Start.AddHours(1);
                settings.GetItemByName("CONSOLE_START_PARAMETERS").Value = new ConsoleStartup.ConsoleStartupOptions { SocketAddress = "127.0.0.1", SocketPort = console.Port };
            });
            try
            {
                Assert.True(connection.Connect().Success);
                // The end message arrives once the cache has been played. The account can appear
                // later, so it is polled for separately.
                Assert.True(ended.Wait(TimeSpan.FromSeconds(10)));
                var deadline = DateTime.UtcNow.AddSeconds(10);
                while (!Core.Instance.Accounts.Any(a => a.Connection == connection) && DateTime.UtcNow < deadline)
                    Thread.Sleep(5);
                Assert.Equal(5000, Core.Instance.Accounts.Single(a => a.Connection == connection).Balance);
                var trades = connection.Vendor.LoadHistory(new HistoryRequestParameters { SymbolId = "ES", Aggregation = new HistoryAggregationTick(HistoryType.Last), FromTime = Start, ToTime = Start.AddMinutes(3) });
                // Asked for Start to Start plus three minutes, the history holds 100, 101 and 102.
                // The quote at exactly three minutes (103) is not included.
                Assert.Equal(new[] { 100.0, 101, 102 }, trades.Cast<HistoryItemLast>().Select(t => t.Price));
            }
            finally
            {
                Core.Instance.UnsubscribeFromCustomMessages(onEnd);
                connection.Disconnect();
            }
            // After the disconnect, the console server must report that it stopped.
            Assert.True(console.Stopped.Wait(TimeSpan.FromSeconds(5)));
        }

        /// <summary>
        /// The replay connection as the market replay panel's session makes it (a technical connection of the vendor
        /// named as the session's connection): it keeps the settings it was given, serves the snapshot's symbols and
        /// reports that it played all quotes.
        /// </summary>
        private sealed class SessionReplayVendor : Vendor
        {
            /// <summary>
            /// Keeps the settings of the last connect so the test can check what the session
            /// passed.
            /// </summary>
            public static IList<SettingItem> Given;
            private SnapshotData snapshot;

            /// <summary>
            /// Metadata under the name MarketReplay, with the parameter list the session fills.
            /// Registering it makes the session's connection use this vendor. TickSpeedFake
            /// defaults to 5 here.
            /// </summary>
            public static VendorMetaData GetVendorMetaData() => new VendorMetaData
            {
                VendorName = "MarketReplay",
                GetConnectionParameters = () => new List<SettingItem>
                {
                    new SettingItemInteger("TickSpeedFake", 5),
                    new SettingItemDateTime("From", default),
                    new SettingItemDateTime("To", default),
                    new SettingItemDateTime("FirstTickTime", default),
                    new SettingItemObject("ConnectionHistoryPlayerSpeed"),
                    new SettingItemObject("Symbols"),
                    new SettingItemObject("SnapshotData"),
                    new SettingItemString("DataSourceId"),
                },
            };

            public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
            {
                Given = connectRequestParameters.ConnectionSettings;
                // Keeps the snapshot the session passes in, to answer GetSymbols with its symbols
                // keyed by unique id.
                this.snapshot = Given.GetValue<SnapshotData>("SnapshotData");
                return ConnectionResult.CreateSuccess();
            }

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => this.snapshot.SymbolMessageByUid.Select(p => new MessageSymbol(p.Value) { Id = p.Key }).ToList();

            /// <summary>
            /// Pushes the end message as soon as the connection is up, without playing any quotes.
            /// </summary>
            public override void OnConnected(CancellationToken token) => this.PushMessage(new CustomMessageAllQuotesHaveBeenSent());
        }

        /// <summary>
        /// The real symbol's connection as a replay caches it: it hands its bars for whatever it is asked.
        /// </summary>
        private sealed class ReplayedVendor : RealVendor
        {
            /// <summary>
            /// Empty history metadata in place of RealVendor's, while LoadHistory still returns its
            /// five bars for any request.
            /// </summary>
            public override HistoryMetadata GetHistoryMetadata(CancellationToken cancelationToken) => new HistoryMetadata();
        }

        [Fact]
        public void MarketReplaySessionCachesTheSymbolsHistoryAndConnectsItsReplayConnection()
        {
            var real = Connect(nameof(ReplayedVendor), () => new ReplayedVendor());
            Assert.True(real.Connect().Success);
            var session = new MarketReplayPanel.MarketReplayGroupState { From = Start, To = Start.AddMinutes(5) };
            // AddSymbol returns the base type, so the row is cast to set its symbol and its
            // last-price OHLC modelling.
            var item = (SimulationEnvironmentControls.Models.SymboltemMarketReplay)session.AddSymbol();
            item.Symbol = real.GetSymbol("ES");
            item.DomQuoteGenerationParameters.HistoryType = HistoryPlayerSourceType.LAST;
            item.DomQuoteGenerationParameters.ModellingSchema = ModellingSchema.OHLC;
            // The session's parameters must be valid with the symbol set before Start is called.
            Assert.True(session.IsValidParameters(out _));
            // Registered before Start, so the session's replay connection is created with
            // SessionReplayVendor.
            Core.Instance.Connections.RegisterVendor(SessionReplayVendor.GetVendorMetaData(), () => new SessionReplayVendor());
            var started = new ManualResetEventSlim();
            session.StateChanged += () => { if (session.State == MarketReplayPanel.MarketReplayGroupList.StateStartedAndAvailable) started.Set(); };
            try
            {
                session.Start();
                Assert.True(started.Wait(TimeSpan.FromSeconds(20)));
                var given = SessionReplayVendor.Given;
                Assert.Equal((Start, Start.AddMinutes(5), Start), (given.GetValue<DateTime>("From"), given.GetValue<DateTime>("To"), given.GetValue<DateTime>("FirstTickTime")));
                // The session passes 0, replacing the metadata's default of 5.
                Assert.Equal(0, given.GetValue<int>("TickSpeedFake"));
                Assert.Equal(item.UniqueId, Assert.Single(given.GetValue<List<SymbolAdditionalParametersParameters>>("Symbols")).UniqueId);
                // DataSourceId is a file path. The quote cache in its folder must be non-empty,
                // which shows that the real symbol's history was written there.
                string cacheFolder = Path.GetDirectoryName(given.GetValue<string>("DataSourceId"));
                Assert.True(new FileInfo(Path.Combine(cacheFolder, "quotes_cache.bin")).Length > 0);
                // Progress reports the To time as the last quote time.
                Assert.Equal(Start.AddMinutes(5), session.CurrentProgressValue.LastQuoteTime);
                Assert.Equal("ES", session.GetBacktestingSymbol(item).Name);
            }
            finally
            {
                session.Stop();
                real.Disconnect();
            }
            // After Stop the session is idle and no MarketReplay connection remains among the
            // platform's connections.
            Assert.Equal(MarketReplayPanel.MarketReplayGroupList.StateIdle, session.State);
            Assert.DoesNotContain(Core.Instance.Connections.All, c => c.VendorName == "MarketReplay");
        }

        [Fact]
        public void MarketReplayPanelRefusesAStartWithoutSymbolsAddsSymbolRowsAndItsSliderSetsTheSpeed()
        {
            var window = TradingPlatform.PresentationLayer.Plugins.NativeWindow.Open(typeof(MarketReplayPanel.MarketReplayPanel));
            try
            {
                var browser = window.Browser;
                // With no symbol rows, Start shows the InvalidParametersMessage box with exactly
                // one reason.
                browser.RaiseEvent("StartButtonId", "click");
                var refusal = Assert.Single(TradingPlatform.PresentationLayer.Plugins.Application.Instance.Notifications.MessageBoxes, m => m.Message == "InvalidParametersMessage");
                Assert.Equal(new[] { "No any symbol items for testing" }, refusal.AdditionalErrorStrings);

                // The settings view's add button adds a symbol row.
                browser.RaiseEvent("쓷", "click");
                Assert.Single(browser.ViewControllers.OfType<SimulationEnvironmentControls.ViewControllers.SymbolItemViewController>());

                // The slider's ninth step plays a thousand quotes per 10 ms step; the workspace keeps it.
                browser.RaiseEvent("SpeedSliderId_value", "change", "9");
                // GeneralSettings is static on the panel type, so the speed values are read from
                // the type rather than from this window.
                var settings = MarketReplayPanel.MarketReplayPanel.GeneralSettings;
                Assert.Equal((10, 1000), (settings.GetValue<int>("StepDelay"), settings.GetValue<int>("DelayFrequency")));

                // A replay working at that speed (not Max): the Stop button stops it.
                var api = (SimulationEnvironmentControls.SimulationEnvironmentControlsAPI)typeof(MarketReplayPanel.MarketReplayPanel).GetField("simulationControlsApi", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                // The panel's static controls API is reached by reflection, and its session is
                // forced into the started state so that Stop has a replay to stop.
                api.Session.State = MarketReplayPanel.MarketReplayGroupList.StateStartedAndAvailable;
                browser.RaiseEvent("StopButtonId", "click");
                Assert.Equal(MarketReplayPanel.MarketReplayGroupList.StateIdle, api.Session.State);
            }
            finally
            {
                window.Close();
            }
        }
    }
}
