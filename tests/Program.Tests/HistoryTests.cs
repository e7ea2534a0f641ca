/*
 * Tests the history processors the platform builds from the aggregation registry. The static
 * constructor registers the processor types once. Create builds a processor for an aggregation and
 * logs its new and updated events in order. Tests feed stored history through AggregateHistory and
 * live quotes through ProcessQuote, then check the results and the event log. Further tests run
 * the host's history command over a CSV file and a symbol's history through a fake level-2 vendor.
 * Others feed the power-trades data manager and the VWAP core with the local Point source
 * directly. The registrations go into the shared core and stay there for the rest of the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HistoryProcessorVwap.Calculation;
using HistoryProcessorVwap.Models;
using System.Threading;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Utils;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The history processors as the platform runs them: it creates the processor registered for the
    /// request's aggregation, hands it the source history and live quotes, and passes on its events.
    /// Processors whose static constructor checks their signature (and ends the process here) are not
    /// touched.
    /// </summary>
    public class HistoryTests
    {
        /// <summary>
        /// All stored and live items are placed at whole-second offsets from this UTC instant.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Runs once before the class is first used; the registrations let CreateHistoryProcessor
        /// find a processor for each aggregation the tests use.
        /// </summary>
        static HistoryTests()
        {
            var aggregations = Core.Instance.HistoryAggregations;
            aggregations.Register(typeof(HistoryProcesorLevel2.HistoryProcessorLevel2));
            aggregations.Register(typeof(HistoryProcessorTickLastAggregated.HistoryProcessorTickLastAggregated));
            aggregations.Register(typeof(HistoryProcessorDomByTime.HistoryProcessorDomAggregated));
            // Each type registers under the aggregation it declares, which Create later looks up.
            aggregations.Register(typeof(HistoryProcessorDomByUpdatesCount.HistoryProcessorDomByUpdatesCount));
            // The platform's tick processor (081) checks its signature on first use; this plays its part.
            aggregations.Register(typeof(HistoryAggregationTick), typeof(TickPassThrough));
        }

        /// <summary>
        /// The processor is chosen from the request's aggregation type. Both handlers are attached
        /// before any quote arrives, so the log holds every event in the order it was raised.
        /// </summary>
        private static IHistoryProcessor Create(HistoryAggregation aggregation, out List<(string Kind, IHistoryItem Item)> events)
        {
            var processor = Core.Instance.HistoryAggregations.CreateHistoryProcessor(new HistoryRequestParameters { Aggregation = aggregation });
            // Lambdas cannot capture an out parameter, so the handlers capture this local alias of
            // the list instead.
            var log = events = new List<(string, IHistoryItem)>();
            processor.NewHistoryItem += (_, e) => log.Add(("new", e.HistoryItem));
            processor.HistoryItemUpdated += (_, e) => log.Add(("updated", e.HistoryItem));
            return processor;
        }

        /// <summary>
        /// Registers the vendor under a Guid-based name so each call gets a fresh registration and
        /// connection.
        /// </summary>
        private static Connection Connect(out Level2FeedVendor vendor)
        {
            string name = "Level-2 feed " + Guid.NewGuid().ToString("N");
            // The factory captures this local because a lambda cannot capture the out parameter.
            var feed = vendor = new Level2FeedVendor();
            Core.Instance.Connections.RegisterVendor(new VendorMetaData { VendorName = name }, () => feed);
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = name, VendorName = name });
            Assert.True(connection.Connect().Success);
            return connection;
        }

        /// <summary>
        /// A trade at T0 plus the given seconds, with the given aggressor side.
        /// </summary>
        private static HistoryItemLast Trade(int second, double price, double volume, AggressorFlag side) =>
            new HistoryItemLast { TicksLeft = T0.AddSeconds(second).Ticks, Price = price, Volume = volume, AggressorFlag = side };

        /// <summary>
        /// A level-2 change at T0 plus the given seconds; closed marks the removal of that Id's
        /// level.
        /// </summary>
        private static HistoryItemLevel2 Level(int second, QuotePriceType side, string id, double price, double size, bool closed = false) =>
            new HistoryItemLevel2 { TicksLeft = T0.AddSeconds(second).Ticks, PriceType = side, Id = id, Price = price, Size = size, Closed = closed };

        [Fact]
        public void Level2PassesStoredHistoryAndTurnsLiveDomIntoAsksThenBids()
        {
            var processor = Create(HistoryProcesorLevel2.HistoryProcessorLevel2.GetInfo(), out var events);
            var stored = new List<IHistoryItem> { Level(0, QuotePriceType.Bid, "1", 99, 5) };
            // Assert.Same proves the stored history comes back as the very list passed in, not a
            // copy.
            Assert.Same(stored, processor.AggregateHistory(new HistoryHolder(new HistoryRequestParameters { Aggregation = new HistoryAggregationLevel2() }, stored)));

            var dom = new DOMQuote("S", T0);
            dom.Bids.Add(new Level2Quote(QuotePriceType.Bid, "S", "b", 99, 2, T0));
            dom.Asks.Add(new Level2Quote(QuotePriceType.Ask, "S", "a", 101, 3, T0));
            processor.ProcessQuote(dom);

            // One live DOM with a bid and an ask becomes two level-2 items, and the ask is raised
            // first.
            Assert.Equal(new[] { QuotePriceType.Ask, QuotePriceType.Bid }, events.Select(e => ((HistoryItemLevel2)e.Item).PriceType));
            Assert.Equal(SubscribeQuoteType.Level2, processor.GetSubscribeQuoteType);
        }

        [Fact]
        public void TickLastAggregatedMergesSamePriceAndSideWithinTheDelay()
        {
            // Trace with a 2 s delay: the buys at 0 s and 1 s merge to 1+2=3, and the sell at 1 s
            // stays apart at 4. The sell at 5 s is 4 s after that sell, so it starts a new item of
            // 8.
            var processor = Create(new HistoryAggregationTickLastAggregated { TimeDelay = TimeSpan.FromSeconds(2) }, out var events);
            var ticks = new List<IHistoryItem>
            {
                Trade(0, 10, 1, AggressorFlag.Buy), Trade(1, 10, 2, AggressorFlag.Buy),   // merged
                Trade(1, 10, 4, AggressorFlag.Sell),                                       // other side
                Trade(5, 10, 8, AggressorFlag.Sell),                                       // past the delay
            };
            var result = processor.AggregateHistory(new HistoryHolder(new HistoryRequestParameters { Aggregation = new HistoryAggregationTick(HistoryType.Last) }, ticks));
            Assert.Equal(new double[] { 3, 4, 8 }, result.Cast<HistoryItemLast>().Select(t => t.Volume));

            // Same price and side, 1 s after the last item, so that item is updated: 8+16=24.
            processor.ProcessQuote(new Last("S", 10, 16, T0.AddSeconds(6)) { AggressorFlag = AggressorFlag.Sell });
            // A different price cannot merge, so it raises a new item.
            processor.ProcessQuote(new Last("S", 11, 1, T0.AddSeconds(6)) { AggressorFlag = AggressorFlag.Sell });
            Assert.Equal(new[] { "updated", "new" }, events.Select(e => e.Kind));
            Assert.Equal(24, ((HistoryItemLast)events[0].Item).Volume);
        }

        [Fact]
        public void TickLastAggregatedRefusesOtherSourceHistory()
        {
            var processor = Create(new HistoryAggregationTickLastAggregated(), out _);
            // A Bid-sourced tick history is refused; only Last ticks can be aggregated.
            Assert.Throws<InvalidOperationException>(() => processor.AggregateHistory(new HistoryHolder(new HistoryRequestParameters { Aggregation = new HistoryAggregationTick(HistoryType.Bid) }, new List<IHistoryItem>())));
            // Initialize refuses a request whose aggregation is a plain tick aggregation rather
            // than its own.
            Assert.Throws<InvalidOperationException>(() => new HistoryProcessorTickLastAggregated.HistoryProcessorTickLastAggregated().Initialize(
                new HistoryRequestParameters { Aggregation = new HistoryAggregationTick(HistoryType.Last) }));
        }

        [Fact]
        public void DomAggregatedMergesEqualPricesSortsAndCapsEachSecondsBook()
        {
            // Trace with one book per second, capped at 2 levels per side. At 0 s, the bids are 99
            // (5+1=6), 100 and 98; sorted high to low and capped, that leaves (100,2),(99,6).
            var processor = Create(new HistoryAggregationDomAggregated(Period.SECOND1) { PriceLevelsLimit = 2 }, out var events);
            var changes = new List<IHistoryItem>
            {
                Level(0, QuotePriceType.Bid, "1", 99, 5), Level(0, QuotePriceType.Bid, "2", 99, 1), Level(0, QuotePriceType.Bid, "3", 100, 2),
                Level(0, QuotePriceType.Bid, "4", 98, 7), Level(0, QuotePriceType.Ask, "5", 101, 3),
                Level(1, QuotePriceType.Bid, "3", 100, 0, closed: true),
            };
            var books = processor.AggregateHistory(new HistoryHolder(new HistoryRequestParameters { Aggregation = new HistoryAggregationLevel2() }, changes)).Cast<HistoryItemDom>().ToList();

            // At 1 s the bid at 100 closes, so the second book holds (99,6),(98,7), and the ask at
            // 101 carries over.
            Assert.Equal(2, books.Count);
            Assert.Equal(new[] { (100.0, 2.0), (99.0, 6.0) }, books[0].Bids.Select(l => (l.Price, l.Size)));
            Assert.Equal(new[] { (99.0, 6.0), (98.0, 7.0) }, books[1].Bids.Select(l => (l.Price, l.Size)));
            Assert.Equal(101, books[1].Asks.Single().Price);

            // At 1.5 s this falls in the second-1 book and updates it.
            processor.ProcessQuote(new Level2Quote(QuotePriceType.Ask, "S", "6", 102, 1, T0.AddSeconds(1.5)));
            // At 2 s it starts a new book; the asks sort low to high and are capped at two, so 102
            // is dropped.
            processor.ProcessQuote(new Level2Quote(QuotePriceType.Ask, "S", "7", 100.5, 1, T0.AddSeconds(2)));
            Assert.Equal(new[] { "updated", "new" }, events.Select(e => e.Kind));
            Assert.Equal(new[] { 100.5, 101 }, ((HistoryItemDom)events[1].Item).Asks.Select(l => l.Price));
        }

        [Fact]
        public void DomByUpdatesCountSnapshotsTheBookEveryNChanges()
        {
            // Trace with a snapshot every 2 changes. After two changes the book is bid 99, ask
            // 101. After four, bid 99 has closed and bid 98 is in. The fifth change waits for a
            // partner.
            var processor = Create(new HistoryAggregationDomByUpdatesCount(2), out var events);
            var changes = new List<IHistoryItem>
            {
                Level(0, QuotePriceType.Bid, "1", 99, 5), Level(1, QuotePriceType.Ask, "2", 101, 3),
                Level(2, QuotePriceType.Bid, "1", 99, 0, closed: true), Level(3, QuotePriceType.Bid, "3", 98, 1),
                Level(4, QuotePriceType.Ask, "4", 102, 1),
            };
            var books = processor.AggregateHistory(new HistoryHolder(new HistoryRequestParameters { Aggregation = new HistoryAggregationLevel2() }, changes)).Cast<HistoryItemDom>().ToList();

            Assert.Equal(2, books.Count);
            Assert.Equal((99.0, 101.0), (books[0].Bids.Single().Price, books[0].Asks.Single().Price));
            Assert.Equal(98, books[1].Bids.Single().Price);

            // This is the sixth change, so it completes a snapshot and raises only a new event.
            processor.ProcessQuote(new Level2Quote(QuotePriceType.Ask, "S", "5", 103, 1, T0.AddSeconds(5)));
            Assert.Equal(new[] { "new" }, events.Select(e => e.Kind));
            Assert.Equal(new[] { 101.0, 102, 103 }, ((HistoryItemDom)events[0].Item).Asks.Select(l => l.Price));

            // Stored snapshots of a count that doesn't divide the requested one are refused.
            var resample = Create(new HistoryAggregationDomByUpdatesCount(5), out _);
            // ThrowsAny accepts ArgumentException or any type derived from it.
            Assert.ThrowsAny<ArgumentException>(() => resample.AggregateHistory(new HistoryHolder(new HistoryRequestParameters { Aggregation = new HistoryAggregationDomByUpdatesCount(2) }, new List<IHistoryItem>())));
        }

        [Fact]
        public void DomAggregatedOverATickPeriodTakesEveryNUpdates()
        {
            // A 2-tick period makes one book per two updates. The first two asks make a book
            // sorted to 101, 102, and the third change is left pending, hence Single.
            var processor = Create(new HistoryAggregationDomAggregated(new Period(BasePeriod.Tick, 2)), out _);
            var changes = new List<IHistoryItem> { Level(0, QuotePriceType.Ask, "1", 102, 1), Level(0, QuotePriceType.Ask, "2", 101, 1), Level(1, QuotePriceType.Ask, "3", 100, 1) };
            var book = processor.AggregateHistory(new HistoryHolder(new HistoryRequestParameters { Aggregation = new HistoryAggregationLevel2() }, changes)).Cast<HistoryItemDom>().Single();
            Assert.Equal(new[] { 101.0, 102 }, book.Asks.Select(l => l.Price));
        }

        [Fact]
        public void HistoryCommandRunsTheRequestedAggregationOverTheFileAndItsLiveRows()
        {
            var registry = new PlatformHost.ModuleRegistry();
            registry.Register(typeof(HistoryProcessorDomByUpdatesCount.HistoryProcessorDomByUpdatesCount).Assembly);
            // The temporary file is deleted in finally, whether the command succeeds or not.
            string csv = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllLines(csv, new[]
            {
                "# time, side, id, price, size",
                "2026-12-10T14:30:00Z, bid, b1, 99, 5", "2026-12-10T14:30:01Z, ask, a1, 101, 3", "2026-12-10T14:30:02Z, bid, b1, 99, 0, closed",
            });
            var output = new System.IO.StringWriter();
            try
            {
                // The arguments name the processor, the file, live=1 and the processor's
                // TicksCount. The expected output shows two of the three rows aggregated as stored
                // items and the last one arriving as a live update.
                Assert.Equal(0, PlatformHost.HistoryCommands.Run(registry, new[] { "HistoryProcessorDomByUpdatesCount", csv, "live=1", "TicksCount=2" }, output));
            }
            finally
            {
                System.IO.File.Delete(csv);
            }
            // The first two rows make one snapshot. The closing bid in the third row then updates
            // it, leaving no bids.
            Assert.Equal(new[]
            {
                "DomByUpdatesCount over 2 Level2 items:",
                "item:    2026-12-10 14:30:01.000 bids: 99x5 | asks: 101x3",
                "updated: 2026-12-10 14:30:02.000 bids:  | asks: 101x3",
            }, output.ToString().TrimEnd().Split(Environment.NewLine));
        }

        [Fact]
        public void SymbolHistoryAggregatesTheVendorsSourceHistoryAndFollowsLiveQuotes()
        {
            var connection = Connect(out var vendor);
            try
            {
                var symbol = connection.GetSymbol("ESZ6");
                // The vendor's three stored changes give one snapshot (bid 99, ask 101), and the
                // third change is left pending; `using` disposes the history when the try block
                // ends.
                using var data = symbol.GetHistory(new HistoryAggregationDomByUpdatesCount(2), T0, T0.AddMinutes(1));
                // The vendor is asked for the Level2 source aggregation, not for the by-count
                // aggregation requested from the symbol.
                Assert.IsType<HistoryAggregationLevel2>(vendor.Requested.Aggregation);
                Assert.Equal(1, data.Count);
                Assert.Equal(101, ((HistoryItemDom)data[0]).Asks.Single().Price);

                var added = new List<IHistoryItem>();
                data.NewHistoryItem += (_, e) => added.Add(e.HistoryItem);
                // This is the fourth change, so with the pending ask at 102 it completes a
                // snapshot with bids 99, 98.
                vendor.Push(new Level2Quote(QuotePriceType.Bid, "ESZ6", "b2", 98, 1, T0.AddSeconds(3)));
                // This is the fifth change; it stays pending, so only one item is added and Count
                // is 2.
                vendor.Push(new Level2Quote(QuotePriceType.Bid, "ESZ6", "b3", 97, 1, T0.AddSeconds(4)));
                Assert.Single(added);
                Assert.Equal(2, data.Count);
                Assert.Equal(new[] { 99.0, 98 }, ((HistoryItemDom)data[0, SeekOriginHistory.End]).Bids.Select(l => l.Price));
            }
            finally
            {
                connection.Disconnect();
            }
        }

        /// <summary>The Power Trades processor (109) checks its signature on first use; its zone finder is tested behind it.</summary>
        [Fact]
        public void PowerTradesZoneIsEmittedWhenATimeWindowOfAggressiveVolumePassesTheFilters()
        {
            // One-second windows need at least 10 total volume; zone height is capped at 10.
            var settings = new TradingPlatform.BusinessLayer.History.Aggregations.HistoryAggregationPowerTradesParameters { TimeInterval = 1, BasisVolumeInterval = 60, MaxZoneHeight = 10, TotalVolume = 10 };
            var connection = Connect(out _);
            // A custom 0.25 tick size is set so the prices used below fall on whole ticks.
            var manager = new PowerTradesEngine.DataManager(settings) { Symbol = connection.GetSymbol("ESZ6"), UseCustomTickSize = true, CurrentTickSize = 0.25 };
            manager.Init();
            // Disconnected right after Init, because the trades below are fed to Process directly,
            // not through the vendor.
            connection.Disconnect();
            var zones = new List<TradingPlatform.BusinessLayer.PowerTrades.IPowerTradesHistoryItem>();
            foreach (var (ms, price, volume) in new[] { (0, 100.0, 5.0), (200, 100.25, 6.0), (500, 100.25, 4.0), (2000, 100.5, 1.0) })
                zones.AddRange(manager.Process(new PowerTradesEngine.TradeTick { Time = T0.AddMilliseconds(ms), Price = price, Volume = volume }) ?? new List<TradingPlatform.BusinessLayer.PowerTrades.IPowerTradesHistoryItem>());

            // Expected: one zone over the first three trades, with prices 100 to 100.25, volume
            // 5+6+4=15 and left time T0. The trade at 2000 ms is outside it.
            var zone = Assert.Single(zones);
            Assert.Equal((100.0, 100.25, 15.0, 10.0), (zone.MinPrice, zone.MaxPrice, zone.Cumulative, zone.Delta));
            Assert.Equal(T0, zone.LeftTime);

            // Too little volume in the window: no zone.
            var quiet = new PowerTradesEngine.DataManager(new TradingPlatform.BusinessLayer.History.Aggregations.HistoryAggregationPowerTradesParameters { TimeInterval = 1, TotalVolume = 100 }) { Symbol = manager.Symbol, UseCustomTickSize = true, CurrentTickSize = 0.25 };
            quiet.Init();
            // Each trade is 5, so the window never reaches 100 and every call returns null.
            Assert.All(new[] { (0, 100.0), (200, 100.25), (2000, 100.5) }, t => Assert.Null(quiet.Process(new PowerTradesEngine.TradeTick { Time = T0.AddMilliseconds(t.Item1), Price = t.Item2, Volume = 5 })));
        }

        [Fact]
        public void DomAggregatedRefusesNegativeLevelLimit()
        {
            // The check runs when the processor is created, before any history is fed.
            Assert.Throws<InvalidOperationException>(() => Core.Instance.HistoryAggregations.CreateHistoryProcessor(
                new HistoryRequestParameters { Aggregation = new HistoryAggregationDomAggregated(Period.SECOND1) { PriceLevelsLimit = -1 } }));
        }

        [Fact]
        public void VwapCoreAccumulatesEachRangeAndReplacesAnUpdatedBar()
        {
            var vwap = new VwapItemInternal(VwapCalculationType.StandardVWAP, VwapStdCalculationType.VWAPVariance);
            vwap.StartNewRange(new Interval<DateTime>(T0, T0.AddDays(1)));
            vwap.Update(new Point(T0, 10, 1));
            vwap.Update(new Point(T0.AddMinutes(1), 30, 1));
            // isNewBar false replaces the minute-1 bar. The totals become 10×1 + 20×3 = 70 over
            // volume 4, which gives 17.5.
            vwap.Update(new Point(T0.AddMinutes(1), 20, 3), isNewBar: false);

            var last = vwap.CurrentRange.GetLastVwap();
            Assert.Equal(17.5, last.Value, 6);
            Assert.Equal(4, last.CumulativeVolume);
            // The variance is the volume-weighted mean square minus the square of the VWAP: (1·100
            // + 3·400)/4 − 17.5² = 325 − 306.25 = 18.75.
            Assert.Equal(Math.Sqrt((100 + 3 * 400) / 4.0 - 17.5 * 17.5), last.STDCoefficient, 6);
            Assert.Equal(VwapDirection.Up, last.Direction);

            var first = vwap.CurrentRange;
            // Starting the next range marks the first one completed.
            vwap.StartNewRange(new Interval<DateTime>(T0.AddDays(1), T0.AddDays(2)));
            Assert.True(first.IsCompleted);
            vwap.Update(new Point(T0.AddDays(1), 50, 2));
            // The new range starts from zero, so its VWAP is its own single price of 50.
            Assert.Equal(50, vwap.CurrentRange.GetLastVwap().Value);
        }

        [Fact]
        public void RollingVwapCoversTheCurrentBarAndThePeriodBarsBeforeIt()
        {
            // A period of 2 covers the current bar plus the two bars before it.
            var vwap = new VwapItemInternal(VwapCalculationType.RollingVWAP, VwapStdCalculationType.StandardDeviation, 2);
            vwap.StartNewRange(new Interval<DateTime>(T0, T0.AddDays(1)));
            for (int i = 0; i < 4; i++)
                vwap.Update(new Point(T0.AddMinutes(i), 10 * (i + 1), 1));
            // Four bars priced 10, 20, 30, 40 at volume 1; the last window averages 20, 30, 40,
            // which gives 30.
            Assert.Equal((20 + 30 + 40) / 3.0, vwap.CurrentRange.GetLastVwap().Value, 6);
        }

        [Fact]
        public void DomByUpdatesCountKeepsASnapshotOfALiveBookAsItWas()
        {
            // A count of 1 makes every change a snapshot.
            var processor = Create(new HistoryAggregationDomByUpdatesCount(1), out var events);
            var dom = new DOMQuote("S", T0);
            dom.Bids.Add(new Level2Quote(QuotePriceType.Bid, "S", "b", 99, 2, T0));
            processor.ProcessQuote(dom);
            processor.ProcessQuote(new Level2Quote(QuotePriceType.Bid, "S", "c", 98, 1, T0.AddSeconds(1)));

            // Checked after the second quote arrived: the first snapshot still holds only 99, so
            // each emitted book is separate from the live one.
            Assert.Equal(new[] { 99.0 }, ((HistoryItemDom)events[0].Item).Bids.Select(l => l.Price));
            Assert.Equal(new[] { 99.0, 98 }, ((HistoryItemDom)events[1].Item).Bids.Select(l => l.Price));
        }

        private sealed class Point : IVWAPSourceItem
        {
            public Point(DateTime time, double price, double size)
            {
                this.Time = time;
                // Close starts equal to the price; only Close can be set later.
                this.Price = this.Close = price;
                this.Size = size;
            }

            public DateTime Time { get; }

            public double Price { get; }

            public double Size { get; }

            public double Close { get; set; }

            /// <summary>
            /// A shallow copy, which is enough since every member is a value type.
            /// </summary>
            public object Clone() => this.MemberwiseClone();
        }

        /// <summary>Plays the platform's tick processor: stored ticks as they are, live trades as new items.</summary>
        private sealed class TickPassThrough : HistoryProcessor
        {
            /// <summary>
            /// Stored ticks come back as the same list.
            /// </summary>
            public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder) => historyHolder.History;

            public override void ProcessQuote(MessageQuote messageQuote)
            {
                // Only Last messages produce items; other quote types are dropped.
                if (messageQuote is Last last)
                    this.OnNewHistoryItem(new HistoryEventArgs { HistoryItem = new HistoryItemLast { TicksLeft = last.Time.Ticks, Price = last.Price, Volume = last.Size, AggressorFlag = last.AggressorFlag } });
            }
        }

        /// <summary>Plays a broker: one symbol, its stored level-2 changes and the live ones pushed by the test.</summary>
        private sealed class Level2FeedVendor : Vendor
        {
            /// <summary>
            /// Holds the most recent request, so the test can check which source aggregation the
            /// platform asked for.
            /// </summary>
            public HistoryRequestParameters Requested;

            public override IList<MessageSymbol> GetSymbols(CancellationToken token) =>
                new List<MessageSymbol> { new MessageSymbol("ESZ6") { Name = "ESZ6", SymbolType = SymbolType.Futures } };

            /// <summary>
            /// Ignores the requested range and always returns the same three level-2 changes.
            /// </summary>
            public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters)
            {
                this.Requested = requestParameters;
                return new List<IHistoryItem> { Level(0, QuotePriceType.Bid, "b1", 99, 5), Level(1, QuotePriceType.Ask, "a1", 101, 3), Level(2, QuotePriceType.Ask, "a2", 102, 3) };
            }

            /// <summary>
            /// Public access to PushMessage, so tests can feed live quotes into the connection.
            /// </summary>
            public void Push(Message message) => this.PushMessage(message);
        }
    }
}
