/*
 * Tests a trading emulator engine and its helpers by connecting in-memory broker vendors to the
 * platform Core. A source vendor serves one symbol with three rising one-minute bars.
 * Market-replay caching, snapshots and the trading simulator all read from that vendor through
 * SourceSymbol, which registers and connects it. The simulator vendor takes its snapshot and fee
 * settings from static fields that ConnectSimulator sets before connecting. The random emulator
 * vendor runs the self-quoting loop with a random order-book generator. Tests that flip static
 * switches on SourceVendor restore them in finally blocks, so later tests see the default bars.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models;
using EmulatorVendor;
using EmulatorVendor.Generation;
using TradingEmulator;
using TradingEmulator.TradingSimulationWithExternalSorce;
using TradingSimulatorVendor;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The simulation library (005) and the trade-server emulator engine (091). The emulator
    /// connections 087 and 024 end the process in their static constructors (integrity checks), so
    /// their jobs are tested here behind them: the engine that they derive from, fed as they feed it.
    /// </summary>
    public class EmulatorTests
    {
        /// <summary>
        /// Fixed UTC start time shared by the history bars, the pushed quotes and the replay
        /// windows, so cached records and requests line up on the same minutes.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2024, 3, 4, 10, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// A broker connection that serves one symbol, its assets and one-minute trade bars.
        /// </summary>
        private sealed class SourceVendor : Vendor
        {
            /// <summary>
            /// Latest instance built by the platform's factory. Tests reach the live vendor through
            /// it to push messages, so it always refers to whichever source connection was made
            /// last.
            /// </summary>
            public static SourceVendor Last;

            /// <summary>
            /// Makes LoadHistory throw. It is static because the platform constructs the vendor
            /// itself. Tests must reset it, or every later history request fails.
            /// </summary>
            public static bool HistoryFails;
            /// <summary>
            /// Divides every bar price and the tick size, so a test can rescale the data. With 5,
            /// the first bar runs from 99/5 = 19.8 to 102/5 = 20.4 with a tick of 0.5/5 = 0.1. It
            /// must return to 1 for the other tests.
            /// </summary>
            public static double PriceDivisor = 1;

            /// <summary>
            /// Records each new instance in Last as the platform creates it.
            /// </summary>
            public SourceVendor() => Last = this;

            /// <summary>
            /// Exposes the protected PushMessage so tests can inject quotes and trades as if the
            /// broker had sent them.
            /// </summary>
            public void Push(Message message) => this.PushMessage(message);

            /// <summary>
            /// The two assets match the symbol's quoting and product asset ids; the snapshot test
            /// expects balances for both.
            /// </summary>
            public override IList<MessageAsset> GetAssets(CancellationToken token) => new List<MessageAsset>
            {
                new MessageAsset { Id = "USD", Name = "USD", MinimumChange = 0.01 },
                new MessageAsset { Id = "BTC", Name = "BTC", MinimumChange = 0.0001 },
            };

            /// <summary>
            /// The single exchange whose id the symbol refers to.
            /// </summary>
            public override IList<MessageExchange> GetExchanges(CancellationToken token) => new List<MessageExchange> { new MessageExchange { Id = "X", ExchangeName = "X" } };

            /// <summary>
            /// One symbol whose id and name are both BTCUSD. It has a single tick of 0.5 scaled by
            /// PriceDivisor, lots from 0.01 to 100 in steps of 0.01, and Last-price history. Tests
            /// look it up by this id.
            /// </summary>
            public override IList<MessageSymbol> GetSymbols(CancellationToken token) => new List<MessageSymbol>
            {
                new MessageSymbol("BTCUSD")
                {
                    Name = "BTCUSD",
                    ExchangeId = "X",
                    QuotingCurrencyAssetID = "USD",
                    ProductAssetId = "BTC",
                    VariableTickList = new List<VariableTick> { new VariableTick(0.5 / PriceDivisor, 0.5) },
                    MinLot = 0.01,
                    MaxLot = 100,
                    LotStep = 0.01,
                    HistoryType = HistoryType.Last,
                },
            };

            /// <summary>
            /// Builds three one-minute bars from Start; bar i has open 100+i, high 102+i, low 99+i
            /// and close 101+i, all over PriceDivisor, with volume 4. Each right edge is one tick
            /// before the next bar's left edge. Only bars whose left time falls in [FromTime,
            /// ToTime) are returned, so a one-minute window from Start yields just the first bar.
            /// </summary>
            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters) => HistoryFails
                ? throw new InvalidOperationException("history server unavailable")
                : Enumerable.Range(0, 3).Select(i => (IHistoryItem)new HistoryItemBar
                {
                    TicksLeft = Start.AddMinutes(i).Ticks,
                    TicksRight = Start.AddMinutes(i + 1).Ticks - 1,
                    Open = (100 + i) / PriceDivisor,
                    High = (102 + i) / PriceDivisor,
                    Low = (99 + i) / PriceDivisor,
                    Close = (101 + i) / PriceDivisor,
                    Volume = 4,
                }).Where(b => b.TimeLeft >= requestParameters.FromTime && b.TimeLeft < requestParameters.ToTime).ToList();
        }

        /// <summary>
        /// The engine as the trading simulator (024) uses it, with its quotes handed in by the test.
        /// </summary>
        private sealed class SimulatorVendor : TradeServerEmulatorVendorExternalQuoteGenerator
        {
            /// <summary>
            /// Snapshot and fee settings that Connect applies. The platform constructs the vendor
            /// without arguments, so ConnectSimulator sets these before connecting.
            /// </summary>
            public static SnapshotData Snapshot;
            public static SimulatorVendor Last;
            public static FeeCalculationSettings Fee;

            public SimulatorVendor() => Last = this;

            /// <summary>
            /// Each read appends a new GUID, so the engine never sees the same vendor name twice.
            /// </summary>
            protected override string VendorName => "EmulatorTests " + Guid.NewGuid().ToString("N");

            /// <summary>
            /// Connects the base engine first. It then loads the snapshot into the engine's data
            /// source and creates a fee calculator with the shared settings for every symbol key in
            /// the snapshot.
            /// </summary>
            public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
            {
                var result = base.Connect(connectRequestParameters);
                this.dataSource.Reload(Snapshot);
                foreach (var uid in Snapshot.SymbolMessageByUid.Keys)
                    this.CreateFeeCalculator(uid, Fee);
                return result;
            }

            /// <summary>
            /// No external generator is made per symbol; the test feeds quotes itself through
            /// Quote.
            /// </summary>
            protected override QuoteGeneratorFromExternalSource CreateQuoteGenerator(MessageSymbol cachedInst) => null;

            /// <summary>
            /// Pushes a bid/ask quote of size 1 on each side, timed at Start, into the engine,
            /// which matches waiting orders against it.
            /// </summary>
            public void Quote(string symbolId, double bid, double ask) => this.PushNewMessageQuote(new Quote(symbolId, bid, 1, ask, 1, Start));
        }

        /// <summary>
        /// Registers and connects the source vendor and returns its BTCUSD symbol. Each call
        /// registers again and makes a new connection, so SourceVendor.Last becomes that
        /// connection's vendor.
        /// </summary>
        private static Symbol SourceSymbol()
        {
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = nameof(SourceVendor) }, () => new SourceVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = nameof(SourceVendor), VendorName = nameof(SourceVendor) });
            Assert.True(connection.Connect().Success);
            return connection.GetSymbol("BTCUSD");
        }

        /// <summary>
        /// The statics must be stored before Connect reads them. The method then registers the
        /// vendor, creates a connection, asserts that the connect succeeded and returns the
        /// connection.
        /// </summary>
        private static Connection ConnectSimulator(SnapshotData snapshot, FeeCalculationSettings fee)
        {
            SimulatorVendor.Snapshot = snapshot;
            SimulatorVendor.Fee = fee;
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = nameof(SimulatorVendor) }, () => new SimulatorVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = nameof(SimulatorVendor), VendorName = nameof(SimulatorVendor) });
            Assert.True(connection.Connect().Success);
            return connection;
        }

        /// <summary>
        /// Caches three minutes of Last history for one OHLC replay item into a single file. It
        /// then reads the records back and checks their counts, time order, symbol ids and the
        /// first bar's trade prices.
        /// </summary>
        [Fact]
        public void MarketReplayCacheHoldsTheQuotesOfEachGeneratorInTimeOrder()
        {
            var item = new SymboltemMarketReplay { Symbol = SourceSymbol() };
            item.DomQuoteGenerationParameters.HistoryType = HistoryPlayerSourceType.LAST;
            item.DomQuoteGenerationParameters.ModellingSchema = ModellingSchema.OHLC;
            // A fresh folder on each run keeps files from earlier runs out of the records read
            // back.
            var folder = Path.Combine(Path.GetTempPath(), "EmulatorTests", Guid.NewGuid().ToString("N"));
            var reports = new List<string>();

            // The window from Start to three minutes later covers all three bars, because the
            // source keeps bars whose left time is before ToTime.
            MarketReplayUtils.CacheHistorySingleFile(new[] { item }, folder, Start, Start.AddMinutes(3), CancellationToken.None, new SyncProgress(reports));

            var records = new List<QuotesHolder>();
            using (var stream = File.OpenRead(Path.Combine(folder, "quotes_cache.bin")))
            {
                QuotesHolder record;
                // Each record is a Base128 length-prefixed protobuf message; deserializing returns
                // null at the end of the stream, which ends the loop.
                while ((record = ProtoBuf.Serializer.DeserializeWithLengthPrefix<QuotesHolder>(stream, ProtoBuf.PrefixStyle.Base128)) != null)
                    records.Add(record);
            }
            // Three bars, each as four order books (OHLC) and, through the general settings, four trades.
            Assert.Equal(12, records.Count(r => r.Dom != null));
            Assert.Equal(12, records.Count(r => r.Last != null));
            // The sequence of times must equal its own sorted copy, so the records are in
            // non-decreasing time order.
            Assert.Equal(records.Select(r => r.QuoteTime).OrderBy(t => t), records.Select(r => r.QuoteTime));
            // Every record, book or trade, carries the replay item's UniqueId rather than the
            // source symbol's id.
            Assert.All(records, r => Assert.Equal(item.UniqueId, r.Dom?.SymbolId ?? r.Last.SymbolId));
            // The first bar's trades come in open, high, low, close order: 100, 102, 99, 101.
            Assert.Equal(new[] { 100.0, 102, 99, 101 }, records.Where(r => r.Last != null).Take(4).Select(r => r.Last.Price));
            // The 12 books plus the 12 trades make up the 24 items in the progress report.
            Assert.Contains(reports, r => r.Contains("24 items created"));
        }

        /// <summary>
        /// With prices divided by 5 and a one-minute window, only the first bar is cached. The path
        /// is open 20, then low 19.8 rising by the 0.1 tick to high 20.4, then close 20.2.
        /// </summary>
        [Fact]
        public void MarketReplayCacheWalksEveryPriceInsideABarUpToItsHigh()
        {
            // A bar from 19.8 to 20.4 with a tick of 0.1: seven prices inside.
            SourceVendor.PriceDivisor = 5;
            var records = new List<QuotesHolder>();
            // The finally block restores PriceDivisor even if caching throws, so the other tests
            // keep the unscaled bars.
            try
            {
                var item = new SymboltemMarketReplay { Symbol = SourceSymbol() };
                item.DomQuoteGenerationParameters.HistoryType = HistoryPlayerSourceType.LAST;
                item.DomQuoteGenerationParameters.ModellingSchema = ModellingSchema.EveryPriceInsideBar;
                var folder = Path.Combine(Path.GetTempPath(), "EmulatorTests", Guid.NewGuid().ToString("N"));
                // A null progress means no reports are collected here.
                MarketReplayUtils.CacheHistorySingleFile(new[] { item }, folder, Start, Start.AddMinutes(1), CancellationToken.None, null);
                using var stream = File.OpenRead(Path.Combine(folder, "quotes_cache.bin"));
                QuotesHolder record;
                // Prices are compared after rounding to six places, because dividing by 5 leaves
                // floating-point residue.
                while ((record = ProtoBuf.Serializer.DeserializeWithLengthPrefix<QuotesHolder>(stream, ProtoBuf.PrefixStyle.Base128)) != null)
                    records.Add(record);
            }
            finally
            {
                SourceVendor.PriceDivisor = 1;
            }

            // The rising bar's trades: its open, every price from low to high, its close; as many order books.
            Assert.Equal(new[] { 20, 19.8, 19.9, 20, 20.1, 20.2, 20.3, 20.4, 20.2 }, records.Where(r => r.Last != null).Select(r => Math.Round(r.Last.Price, 6)));
            Assert.Equal(9, records.Count(r => r.Dom != null));
        }

        /// <summary>
        /// Makes every history load throw. Caching must still return before the ten-second token
        /// fires, and it must report that nothing was created.
        /// </summary>
        [Fact]
        public void MarketReplayCacheEndsWhenTheHistoryCannotBeLoaded()
        {
            var item = new SymboltemMarketReplay { Symbol = SourceSymbol() };
            var folder = Path.Combine(Path.GetTempPath(), "EmulatorTests", Guid.NewGuid().ToString("N"));
            var reports = new List<string>();
            // The token is passed into the cache call. If it were cancelled by the time the call
            // returned, the cache would have been left waiting.
            using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(10));

            // The switch is set just for the call and cleared in finally, so later tests load bars
            // again.
            SourceVendor.HistoryFails = true;
            try
            {
                MarketReplayUtils.CacheHistorySingleFile(new[] { item }, folder, Start, Start.AddMinutes(3), timeout.Token, new SyncProgress(reports));
            }
            finally
            {
                SourceVendor.HistoryFails = false;
            }

            // The failed loads end their generators instead of leaving the cache waiting for quotes.
            Assert.False(timeout.IsCancellationRequested);
            // No bar was loaded, so the report for the item ends with zero items.
            Assert.Contains(reports, r => r.EndsWith(", 0 items created"));
        }

        /// <summary>
        /// Adds each report synchronously on the calling thread, unlike Progress&lt;T&gt;, which
        /// posts to a captured context. The list is therefore complete when the cache call returns.
        /// </summary>
        private sealed class SyncProgress(List<string> reports) : IProgress<string>
        {
            public void Report(string value) => reports.Add(value);
        }

        /// <summary>
        /// Snapshots three items with a balance of 1000 and a count of 2: one marginal symbol, one
        /// spot symbol with MarginalTrading off, and one item with no symbol at all.
        /// </summary>
        [Fact]
        public void SnapshotGivesMarginAccountsPerQuotingCurrencyAndFundsNonMarginalAssets()
        {
            var symbol = SourceSymbol();
            var marginal = new SymbolItem { Symbol = symbol };
            var spot = new SymbolItem { Symbol = symbol, MarginalTrading = false };

            var snapshot = SnapshotUtils.PrepareSnapshot(new[] { marginal, spot, new SymbolItem() }, 1000, 2);

            // The assertions show two numbered USD margin accounts followed by a non-marginal
            // account.
            Assert.Equal(new[] { "Account 1 (USD)", "Account 2 (USD)", "No marginal account" }, snapshot.AccountMessages.Select(a => a.AccountId));
            Assert.All(snapshot.AccountMessages.Take(2), a => Assert.Equal(1000, a.Balance));
            // Asset balances cover both the product and the quoting asset of the spot symbol.
            Assert.Equal(new[] { "BTC", "USD" }, snapshot.AssetBalances.Select(b => b.AssetId).OrderBy(a => a));
            // Only the two items that have a symbol get symbol messages, keyed by UniqueId in item
            // order.
            Assert.Equal(new[] { marginal.UniqueId, spot.UniqueId }, snapshot.SymbolMessageByUid.Keys);
            // The spot item gets Gross netting, and the marginal one gets a single position.
            Assert.Equal(NettingType.Gross, snapshot.SymbolMessageByUid[spot.UniqueId].NettingType);
            Assert.Equal(NettingType.OnePosition, snapshot.SymbolMessageByUid[marginal.UniqueId].NettingType);
        }

        [Fact]
        public void SnapshotTurnsOffUncompletedBarsForItsSymbolAndNotForTheLiveOne()
        {
            var symbol = SourceSymbol();
            // Turns uncompleted bars on for the live symbol, so the test can show that the
            // snapshot's copy of the symbol turns them off.
            symbol.HistoryMetadata.BuildUncompletedBars = true;
            symbol.VolumeAnalysisMetadata.BuildUncompletedBars = true;
            var item = new SymbolItem { Symbol = symbol };

            var message = SnapshotUtils.PrepareSnapshot(new[] { item }, 1000, 1).SymbolMessageByUid[item.UniqueId];

            Assert.False(message.HistoryMetadata.BuildUncompletedBars);
            Assert.False(message.VolumeAnalysisMetadata.BuildUncompletedBars);
            // The live symbol keeps both settings on, so the snapshot changes only its own
            // message.
            Assert.True(symbol.HistoryMetadata.BuildUncompletedBars);
            Assert.True(symbol.VolumeAnalysisMetadata.BuildUncompletedBars);
        }

        [Fact]
        public void EmulatorFillsOrdersAgainstQuotesAndKeepsPositionsBalancesAndFees()
        {
            var item = new SymbolItem { Symbol = SourceSymbol() };
            var snapshot = SnapshotUtils.PrepareSnapshot(new[] { item }, 1000, 1);
            // Charges an absolute fee of 1 per lot once on each side: 2 for the 2-lot buy and 2
            // for the 2-lot sell.
            var connection = ConnectSimulator(snapshot, new FeeCalculationSettings { Measurement = FeeMeasurement.AbsolutePerLot, FeeValue = 1, AccrualType = FeeAccrualType.OncePerSide });
            // Last is the vendor that ConnectSimulator's connect just created.
            var vendor = SimulatorVendor.Last;
            // The simulator serves the symbol under the item's UniqueId, not under the source id.
            var symbol = connection.GetSymbol(item.UniqueId);
            var account = Core.Instance.Accounts.Single(a => a.Connection == connection);

            // A market order needs a quote; a limit order waits for one that reaches it.
            var refused = Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = symbol, Account = account, Side = Side.Buy, Quantity = 2, OrderTypeId = OrderType.Market });
            Assert.Equal(TradingOperationResultStatus.Failure, refused.Status);
            // Bid 99, ask 100: the market buy then fills at the ask, 100, which opens a 2-lot long
            // position.
            vendor.Quote(item.UniqueId, 99, 100);
            Assert.Equal(TradingOperationResultStatus.Success, Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = symbol, Account = account, Side = Side.Buy, Quantity = 2, OrderTypeId = OrderType.Market }).Status);
            var position = Core.Instance.Positions.Single(p => p.Connection == connection);
            Assert.Equal((Side.Buy, 2.0, 100.0), (position.Side, position.Quantity, position.OpenPrice));

            // The limit sell at 110 rests, because the bid of 99 does not reach it.
            Core.Instance.PlaceOrder(new PlaceOrderRequestParameters { Symbol = symbol, Account = account, Side = Side.Sell, Quantity = 2, OrderTypeId = OrderType.Limit, Price = 110 });
            Assert.Single(Core.Instance.Orders.Where(o => o.Connection == connection));
            // A bid of 111 crosses the limit. The trade is recorded at 111, the quote's bid, which
            // closes the position and removes the order.
            vendor.Quote(item.UniqueId, 111, 112);

            Assert.Empty(Core.Instance.Orders.Where(o => o.Connection == connection));
            Assert.Empty(Core.Instance.Positions.Where(p => p.Connection == connection));
            Assert.Equal(new[] { 100.0, 111 }, Core.Instance.Trades.Where(t => t.Connection == connection).Select(t => t.Price));
            // 2 lots bought at 100 and sold at 111, less a fee of 1 per lot on each side.
            Assert.Equal(1000 + 22 - 4, account.Balance, 6);
        }
        /// <summary>
        /// GEN symbol with a 0.01 tick and lots from 1 to 10. The random generator test and the
        /// emulator loop both use it.
        /// </summary>
        private static MessageSymbol GeneratedSymbol() => new MessageSymbol("GEN")
        {
            Name = "GEN",
            VariableTickList = new List<VariableTick> { new VariableTick(0.01, 0.01) },
            MinLot = 1,
            MaxLot = 10,
        };

        /// <summary>
        /// Price steps range from 0.01 to 0.2, with prices held between 0.01 and 1000, volumes from
        /// 1 to 10, and Min/Max tick counts of 5 and 10.
        /// </summary>
        private static RandomGenerationSettings GenerationSettings() => new RandomGenerationSettings
        {
            MinPriceChange = 0.01,
            MaxPriceChange = 0.2,
            PriceSupremum = 1000,
            PriceInfinum = 0.01,
            MinVolume = 1,
            MaxVolume = 10,
            MinTicks = 5,
            MaxTicks = 10,
        };

        /// <summary>
        /// The engine as the emulator connection (087) runs it: a loop of random order books and trades.
        /// </summary>
        private sealed class RandomEmulatorVendor : TradeServerEmulatorVendorSelfQuoteGenerator
        {
            /// <summary>
            /// Built in Connect before base.Connect runs, and then read by each loop pass.
            /// </summary>
            private RandomQuoteGenerator generator;

            protected override string VendorName => "EmulatorTests " + Guid.NewGuid().ToString("N");

            protected override bool UseRandomQuoteGenerator => true;

            /// <summary>
            /// Loads a snapshot that holds only GEN and creates a generator at base price 100 with
            /// 20 levels. Both are in place before the base connect runs.
            /// </summary>
            public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
            {
                var symbol = GeneratedSymbol();
                this.dataSource.Reload(new SnapshotData { SymbolMessages = new List<MessageSymbol> { symbol } });
                this.generator = new RandomQuoteGenerator(symbol, GenerationSettings()) { BasePrice = 100, Level2LevelsCount = 20 };
                return base.Connect(connectRequestParameters);
            }

            /// <summary>
            /// Each pass hands every holder the generator yields, books and trades alike, to
            /// ProcessNewDom.
            /// </summary>
            protected override void MainSimulationLoopProcess(CancellationToken token)
            {
                foreach (var holder in this.generator.GenerateQuotes())
                    this.ProcessNewDom(holder);
            }

            /// <summary>
            /// Waits 10 ms between passes and returns early once the token is cancelled, so a
            /// disconnect does not sit out the pause.
            /// </summary>
            protected override void DelayMainSimulationLoopProcess(CancellationToken token) => token.WaitHandle.WaitOne(10);

            /// <summary>
            /// Stores each level-1 quote as a single bid/ask tick over the one-tick interval that
            /// starts at the quote's time.
            /// </summary>
            protected override void SaveQuote1ToDb(Quote quote) => this.historyStorage.Save(new TradingPlatform.BusinessLayer.History.Storage.HistoryInterval
            {
                Description = new TradingPlatform.BusinessLayer.History.Storage.HistoryDescription(quote.SymbolId, new HistoryAggregationTick(HistoryType.BidAsk)),
                History = new List<IHistoryItem> { new HistoryItemTick { TicksLeft = quote.Time.Ticks, Bid = quote.Bid, Ask = quote.Ask } },
                Interval = new TradingPlatform.BusinessLayer.Utils.Interval<DateTime>(quote.Time, quote.Time.AddTicks(1)),
            }, false);

            /// <summary>
            /// Trades and marks are not stored.
            /// </summary>
            protected override void SaveQuote3ToDb(TradingPlatform.BusinessLayer.Last last)
            {
            }

            protected override void SaveMarkToDb(Mark mark)
            {
            }
        }

        [Fact]
        public void RandomQuotesMakeAnOrderBookOfTwentyLevelsAndTradeWhereTheNewBookCrossesTheOld()
        {
            // Uses the same symbol and settings as the emulator loop: base price 100 and 20 levels
            // per side.
            var generator = new RandomQuoteGenerator(GeneratedSymbol(), GenerationSettings()) { BasePrice = 100, Level2LevelsCount = 20 };

            // The first pass yields a single holder that carries only a book.
            var first = generator.GenerateQuotes().ToList();
            var book = Assert.Single(first).Dom;
            Assert.Equal((20, 20), (book.Bids.Count, book.Asks.Count));
            Assert.True(book.Bids.Max(b => b.Price) < book.Asks.Min(a => a.Price));
            // Afterwards BasePrice equals the midpoint of the first bid and first ask, to six
            // places.
            Assert.Equal((book.Bids[0].Price + book.Asks[0].Price) / 2, generator.BasePrice, 6);

            // Each of 50 later passes yields trades followed by one final book. Each trade's price
            // must be a level of the previous book: an ask for buyer-aggressor trades, a bid
            // otherwise.
            for (int pass = 0; pass < 50; pass++)
            {
                var previous = book;
                var holders = generator.GenerateQuotes().ToList();
                book = holders[^1].Dom;
                Assert.NotNull(book);
                // Every holder except the last is read as a trade.
                foreach (var trade in holders.Take(holders.Count - 1).Select(h => h.Last))
                    Assert.Contains(trade.AggressorFlag == AggressorFlag.Buy ? previous.Asks : previous.Bids, l => Math.Abs(l.Price - trade.Price) < 1e-9);
            }
        }

        [Fact]
        public void EmulatorLoopServesItsRandomQuotesAndSavesThem()
        {
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = nameof(RandomEmulatorVendor) }, () => new RandomEmulatorVendor());
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = nameof(RandomEmulatorVendor), VendorName = nameof(RandomEmulatorVendor) });
            Assert.True(connection.Connect().Success);
            var symbol = connection.GetSymbol("GEN");
            var quoted = new ManualResetEventSlim();
            // Set from the quote event; the test thread waits on it.
            symbol.NewQuote += (s, q) => quoted.Set();
            try
            {
                // Allows up to ten seconds for the loop to deliver the first quote for GEN.
                Assert.True(quoted.Wait(TimeSpan.FromSeconds(10)));
                Assert.True(symbol.Bid < symbol.Ask);
            }
            finally
            {
                // Disconnecting in finally stops the loop even when an assertion fails.
                connection.Disconnect();
            }
        }

        [Fact]
        public void RandomHistoryJoinsItsStartPointWithBarsOfOneStep()
        {
            // The hour from Start to here is filled with one-minute steps.
            var to = Start.AddHours(1);
            // StartPoint sits at the later time with price 100, and EndPoint sits at Start with a
            // NaN price, so the path runs from the later point back to Start.
            var generator = new RandomHistoryGenerator(GenerationSettings())
            {
                StartPoint = new PricePoint(to.Ticks, 100),
                EndPoint = new PricePoint(Start.Ticks, double.NaN),
                MinXStep = TimeSpan.FromMinutes(1).Ticks,
                MaxXStep = TimeSpan.FromMinutes(1).Ticks,
            };

            generator.GeneratePoints(CancellationToken.None);
            var bars = generator.CreateBarItems(CancellationToken.None).Cast<HistoryItemBar>().OrderBy(b => b.TicksLeft).ToList();

            // 61 bars: one per minute from Start through the hour's end, counting both ends.
            Assert.Equal(61, bars.Count);
            Assert.Equal(Start, bars[0].TimeLeft);
            // The path starts one random step from the start point's price.
            Assert.InRange(bars[^1].Close, 99.8, 100.2);
            // Consecutive bars sit exactly one minute apart, as MinXStep and MaxXStep are equal.
            Assert.All(bars.Zip(bars.Skip(1)), p => Assert.Equal(TimeSpan.FromMinutes(1), p.Second.TimeLeft - p.First.TimeLeft));
            // Each bar's high and low bound its open and close, and every low stays at or above
            // PriceInfinum, 0.01.
            Assert.All(bars, b => Assert.True(b.High >= Math.Max(b.Open, b.Close) && b.Low <= Math.Min(b.Open, b.Close) && b.Low >= 0.01));
        }

        [Fact]
        public void SnapshotFileLoadsIntoTheEmulatorsDataSource()
        {
            var item = new SymbolItem { Symbol = SourceSymbol() };
            // The balance is 500 and there is one account, so the loaded snapshot shows a single
            // account with that balance.
            var snapshot = SnapshotUtils.PrepareSnapshot(new[] { item }, 500, 1);
            var file = Path.Combine(Path.GetTempPath(), "EmulatorTests", Guid.NewGuid().ToString("N"), "snapshot.xml");
            Serializer.SerializeXML(file, new IXElementSerialization[] { snapshot });

            double version = 0;
            using var stream = File.OpenRead(file);
            // The factory gives a SnapshotData for each element read, and the first one is cast
            // back.
            var loaded = Serializer.DeserializeXML(stream, ref version, _ => new SnapshotData()).FirstOrDefault() as SnapshotData;
            var dataSource = new EmulatorDataSource();
            // Reload fills the data source's symbol and day-bar dictionaries from the loaded
            // snapshot.
            dataSource.Reload(loaded);

            var symbol = Assert.Single(dataSource.MessageSymbolDictionary.Values);
            Assert.Equal(("BTCUSD", "USD", 0.01, 100.0), (symbol.Name, symbol.QuotingCurrencyAssetID, symbol.MinLot, symbol.MaxLot));
            // The reload made a day bar for the symbol's id.
            Assert.Contains(symbol.Id, dataSource.DayBarsDictionary.Keys);
            Assert.Equal(500, Assert.Single(loaded.AccountMessages).Balance);
        }

        [Fact]
        public void TradingSimulatorStateRoundTripsThroughItsSaveFile()
        {
            var account = new TradingEmulator.AccountInfo.AccountInfoCalculator(new MessageCryptoAccount { AccountId = "A", AccountName = "A", AssetId = "USD" },
                new[] { new MessageCryptoAssetBalances { AccountId = "A", AssetId = "USD", TotalBalance = 100, AvailableBalance = 100 } });
            // Adds a BTC balance of 2 next to the starting USD balance of 100.
            account.ChangeAssetBalance("BTC", 2);
            // The account and balance messages come back mixed; OfType splits them for the save
            // data.
            var messages = account.GenerateNewAccountMsg().ToList();
            var file = Path.Combine(Path.GetTempPath(), "EmulatorTests", Guid.NewGuid().ToString("N"), "accountInfo.xml");

            Serializer.SerializeXML(file, new IXElementSerialization[] { new SavedTradingSimulatorData(messages.OfType<MessageAccount>(), messages.OfType<MessageCryptoAssetBalances>()) });
            var saved = Serializer.DeserializeXML(file, out _, _ => new SavedTradingSimulatorData()).Single() as SavedTradingSimulatorData;

            Assert.Equal("A", Assert.Single(saved.AccountMessages).AccountId);
            // Sorting by asset id makes the check independent of the order in which balances were
            // saved.
            Assert.Equal(new[] { ("BTC", 2.0), ("USD", 100.0) }, saved.AssetBalances.Select(b => (b.AssetId, b.TotalBalance)).OrderBy(b => b.AssetId));
        }

        [Fact]
        public void TradingSimulatorMirrorsTheSourceSymbolsQuotesUnderItsOwnId()
        {
            var source = SourceSymbol();
            var pushed = new List<MessageQuote>();
            // The generator republishes under the id SIM through pushed.Add; the second callback
            // is left empty.
            using var generator = new Integrated.QuoteGenerator(new MessageSymbol("SIM"), source, pushed.Add, _ => { });

            // Initialization pushes a day bar first, as pushed[0] shows. After that the generator
            // follows the source's quotes and trades.
            generator.InitializeStartValues();
            SourceVendor.Last.Push(new Quote("BTCUSD", 99, 1, 100, 2, Start));
            SourceVendor.Last.Push(new TradingPlatform.BusinessLayer.Last("BTCUSD", 99.5, 3, Start));

            Assert.IsType<DayBar>(pushed[0]);
            var quote = Assert.IsType<Quote>(pushed[1]);
            Assert.Equal(("SIM", 99.0, 100.0), (quote.SymbolId, quote.Bid, quote.Ask));
            Assert.Equal(("SIM", 99.5), (((TradingPlatform.BusinessLayer.Last)pushed[2]).SymbolId, ((TradingPlatform.BusinessLayer.Last)pushed[2]).Price));
            // Disposing stops the mirroring, so the later quote adds nothing and the count stays
            // at 3.
            generator.Dispose();
            SourceVendor.Last.Push(new Quote("BTCUSD", 98, 1, 99, 2, Start));
            Assert.Equal(3, pushed.Count);
        }
        [Fact]
        public void EnvironmentRefusesWhatCannotBeReplayedAndHashesWhatItsCacheIsBuiltFrom()
        {
            // A new environment has no symbol, so its parameters are invalid.
            var environment = new BacktestingEnvironment();
            Assert.False(environment.IsValidParameters(out string error));
            // AddSymbol gives an item with no symbol selected yet.
            var item = (SymboltemMarketReplay)environment.AddSymbol();
            Assert.False(environment.IsValidParameters(out error));
            Assert.Equal("Symbol is not selected", error);

            item.Symbol = SourceSymbol();
            // An empty range is refused, while a one-day range with a symbol is accepted.
            environment.From = environment.To;
            Assert.False(environment.IsValidParameters(out error));
            environment.From = environment.To.AddDays(-1);
            Assert.True(environment.IsValidParameters(out error));
            // Clearing needs a post-market session, which the default sessions lack.
            item.ClearingParameters.ClearingType = ClearingType.Close;
            Assert.False(environment.IsValidParameters(out error));
            item.ClearingParameters.ClearingType = ClearingType.None;

            // The history cache is built again only when what it is built from changes.
            int hash = environment.CalculateHashForHistoryCache();
            // DeliveryDays leaves the hash unchanged, while a new modelling schema changes it.
            item.ClearingParameters.DeliveryDays = 5;
            Assert.Equal(hash, environment.CalculateHashForHistoryCache());
            item.DomQuoteGenerationParameters.ModellingSchema = ModellingSchema.OHLC;
            Assert.NotEqual(hash, environment.CalculateHashForHistoryCache());
        }
    }
}
