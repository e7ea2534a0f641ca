/*
 * Emulates a trading data vendor. Connect loads a symbol snapshot from an XML file beside the
 * assembly, and per-symbol random generators then produce live quotes on each simulation loop
 * pass. SaveQuote1ToDb and SaveQuote3ToDb append quotes and trades to the history storage, while
 * LoadHistory serves ticks from that storage and builds time bars from stored ticks, or from
 * freshly generated random bars where no ticks exist. The first request for a symbol first seeds
 * five days of synthetic ticks, trades and minute and day bars. The instance shares per-symbol
 * dictionaries of locks, seeded symbols, last saved interval ends and generators, plus a
 * cancellation source that Connect creates and Disconnect cancels, so Connect must run before
 * Disconnect and before any seeding.
 */
namespace EmulatorVendor
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using EmulatorBasedHelper;
    using TradingEmulator;
    using TradingEmulator.CrosssRates;
    using TradingPlatform.BusinessLayer;
    using TradingPlatform.BusinessLayer.History.Storage;
    using TradingPlatform.BusinessLayer.Integration;
    using TradingPlatform.BusinessLayer.Serialization;
    using TradingPlatform.BusinessLayer.Utils;
    using global::EmulatorVendor.Generation;
    using System.Diagnostics.CodeAnalysis;

    public sealed class EmulatorVendor : TradeServerEmulatorVendorSelfQuoteGenerator
    {
        private const string TimerPropertyName = "TimerChange";
        /// <summary>
        /// Maps a symbol id to the object LoadHistory locks on for that symbol; entries are added
        /// on first request and never removed, and the dictionary itself is the lock that guards
        /// them.
        /// </summary>
        private readonly Dictionary<string, object> histloadLocks;
        /// <summary>
        /// Symbols whose storage has already been seeded by InitStorage; guarded by locking the set
        /// itself.
        /// </summary>
        private readonly HashSet<string> initStorageSymbols;

        /// <summary>
        /// Created by Connect and cancelled by Disconnect; its token, not the request's, drives
        /// InitStorage, so seeding stops on disconnect.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Milliseconds between simulation loop passes; it also sets the tick spacing in seeded
        /// history and the tick count per generated bar.
        /// </summary>
        private int emulatedHistoryDelayMs;
        /// <summary>
        /// Per symbol, the end of the interval saved with the last bid/ask quote, so the next saved
        /// interval starts where the previous one ended.
        /// </summary>
        private readonly ConcurrentDictionary<string, DateTime> intervalFrom2ForTicks;
        /// <summary>
        /// Per symbol, the end of the interval saved with the last trade; it plays the same role
        /// for Last ticks as the bid/ask map does for quotes.
        /// </summary>
        private readonly ConcurrentDictionary<string, DateTime> intervalFrom1ForBars;
        /// <summary>
        /// One quote generator per subscribed symbol, filled by SubscribeSymbol, read by the
        /// simulation loop and disposed and cleared by Disconnect.
        /// </summary>
        private readonly ConcurrentDictionary<string, RandomQuoteGenerator> symbolPointsGenerators;

        protected override string VendorName => Resources.vendor_name;

        protected override bool UseRandomQuoteGenerator => true;

        static EmulatorVendor()
        {
            //preload resources to avoid exceptions in lambda-expressions
            Logger.ExceptionResource(typeof(Core).Assembly.Location);
            // The static constructor runs once, before the first instance is created or any static
            // member is used, so these calls precede any vendor work.
            Logger.ExceptionResource(typeof(EmulatorVendor).Assembly.Location);

            AuthenticodeVerifier.EnsureVerifyAssemblyLoadContext(typeof(Core).Assembly, typeof(EmulatorVendor).Assembly);
        }

        public static VendorMetaData GetVendorMetaData()
        {
            // Supplies one default connection plus one integer connection setting; the setting's
            // default here is 1000 ms, whereas Connect falls back to 500 ms only when the setting
            // is absent.
            return new VendorMetaData
            {
                VendorName = Resources.vendor_name,
                VendorDescription = loc.key(Resources.vendor_description),
                GetDefaultConnections = () =>
                {
                    // The default connection's address is the quotes file name combined with the
                    // assembly's simple name as a folder, and it starts in the Disconnected state.
                    ConnectionInfo connectionInfo = Vendor.CreateDefaultConnectionInfo(Resources.vendor_name, Resources.vendor_name,
                        Path.Combine(typeof(EmulatorVendor).Assembly.GetName().Name, Resources.decent_quotes_file), null, false, ConnectionState.Disconnected, null, null, null);
                    // The single default connection is marked as a favourite.
                    connectionInfo.IsFavourite = true;
                    return new List<ConnectionInfo>() { connectionInfo };
                },
                GetConnectionParameters = () => new List<SettingItem>
                {
                    new SettingItemInteger(Resources.historical_db_read_delay, 1000, 0),
                }
            };
        }

        public EmulatorVendor()
        {
            this.histloadLocks = new Dictionary<string, object>();
            this.initStorageSymbols = new HashSet<string>();
            this.crossRatesHolder = new CrossRatesHolder();
            this.intervalFrom2ForTicks = new ConcurrentDictionary<string, DateTime>();
            this.intervalFrom1ForBars = new ConcurrentDictionary<string, DateTime>();
            this.symbolPointsGenerators = new ConcurrentDictionary<string, RandomQuoteGenerator>();
        }

        public override ConnectionResult Connect(ConnectRequestParameters connectRequestParameters)
        {
            // Wraps the incoming settings so that the read delay can be looked up by its resource
            // name.
            var connectionSettings = new SettingsHolder(connectRequestParameters.ConnectionSettings);

            this.emulatedHistoryDelayMs = 500;
            if (connectionSettings.TryGetValue(Resources.historical_db_read_delay, out SettingItem setting))
            {
                // The value is unboxed straight to int, so a setting that holds any other type
                // throws here and aborts the connect.
                this.emulatedHistoryDelayMs = (int)setting.Value;
            }

            SnapshotData sd;
            double db = default;
            using (var stream = new FileStream(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), Resources.decent_quotes_file), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Only the first deserialized object is used; if the file yields nothing, or its
                // first object is not a SnapshotData, sd is null and that null is what Reload
                // receives.
                sd = Serializer.DeserializeXML(stream, ref db, x1 => new SnapshotData()).FirstOrDefault() as SnapshotData;
                this.dataSource.Reload(sd);

            }

            // A fresh source on every connect, so a cancelled token from an earlier session does
            // not stop seeding in the new one.
            this.cancellationTokenSource = new CancellationTokenSource();

            // The base connect runs only after the snapshot has been reloaded and the token source
            // exists.
            return base.Connect(connectRequestParameters);
        }

        public override void Disconnect()
        {
            // Cancelling first lets any running InitStorage stop at its next cancellation check;
            // this throws if Connect never ran, because the source is still null.
            this.cancellationTokenSource.Cancel();

            foreach (RandomQuoteGenerator randomPointsGenerator in this.symbolPointsGenerators.Values)
            {
                // Each generator is disposed before the map is cleared, so a later SubscribeSymbol
                // creates a new generator instead of reusing a disposed one.
                randomPointsGenerator.Dispose();
            }

            this.symbolPointsGenerators.Clear();

            base.Disconnect();
        }

        public override HistoryMetadata GetHistoryMetadata(CancellationToken cancelationToken)
        {
            HistoryMetadata historyMetadata = new HistoryMetadata();
            // Ticks and time bars are the only aggregations offered; LoadHistory returns an empty
            // list for any other kind.
            historyMetadata.AllowedAggregations = [nameof(HistoryAggregationTick), nameof(HistoryAggregationTime)];
            // Time bars are offered only for one-minute and one-day periods, which are exactly the
            // periods InitStorage pre-builds.
            historyMetadata.AllowedPeriodsHistoryAggregationTime = [Period.MIN1, Period.DAY1];
            historyMetadata.AllowedHistoryTypesHistoryAggregationTime = [HistoryType.Bid, HistoryType.Ask, HistoryType.Last];
            historyMetadata.AllowedHistoryTypesHistoryAggregationTick = [HistoryType.Last, HistoryType.BidAsk];
            // The platform's local cache is switched off, so every request reaches LoadHistory and
            // the storage used there.
            historyMetadata.UseHistoryLocalCache = false;

            return historyMetadata;
        }

        public override IList<IHistoryItem> LoadHistory(HistoryRequestParameters requestParameters)
        {
            // Returned unchanged, that is empty, for a missing symbol id, a cancelled request, or
            // an aggregation that no branch handles.
            var historyList = new List<IHistoryItem>();
            string symbolId = requestParameters.SymbolId;

            if (string.IsNullOrEmpty(symbolId))
                return historyList;

            object symbolLock;
            // Holding the dictionary lock only while finding or creating the symbol's lock keeps
            // requests for different symbols from waiting on each other.
            lock (this.histloadLocks)
            {
                if (!this.histloadLocks.TryGetValue(symbolId, out symbolLock))
                {
                    symbolLock = new object();
                    this.histloadLocks[symbolId] = symbolLock;
                }
            }

            // do not allow multiple threads to load history of the same symbol simultaneously
            lock (symbolLock)
            {
                // Checked after the per-symbol lock is taken, because waiting for another thread's
                // load may outlast the caller's interest.
                var cancellationToken = requestParameters.CancellationToken;

                if (cancellationToken.IsCancellationRequested)
                    return historyList;

                //initialize storage with latest data
                bool isNewSymbol;
                lock (this.initStorageSymbols)
                {
                    // Add returns true only for the first request of a symbol, so exactly one
                    // request seeds it; the symbol stays marked even if seeding later fails or is
                    // cancelled, and it is never retried.
                    isNewSymbol = this.initStorageSymbols.Add(symbolId);
                }

                if (isNewSymbol)
                {
                    // Seeding runs under the symbol lock, so concurrent requests for the same
                    // symbol wait until the five days of data are stored.
                    this.InitStorage(requestParameters);
                }

                if (requestParameters.Aggregation is HistoryAggregationTick historyAggregationTick)
                {
                    switch (historyAggregationTick.HistoryType)
                    {
                        case HistoryType.Last:
                            // Tick requests of type Last read stored trades; BidAsk reads stored
                            // quotes; any other tick type falls through to the empty list.
                            return this.LoadTicksTrades(requestParameters);
                        case HistoryType.BidAsk:
                            return this.LoadTicksL1(requestParameters);
                    }
                }
                else if (requestParameters.Aggregation is HistoryAggregationTime)
                {
                    // Time bars may be built from stored ticks or newly generated; see LoadTime.
                    return this.LoadTime(requestParameters);
                }

                return historyList;
            }
        }

        public override void SubscribeSymbol(SubscribeQuotesParameters parameters)
        {
            // The base subscription runs even when a generator already exists or when the symbol
            // cannot be found.
            base.SubscribeSymbol(parameters);

            // Only one generator is kept per symbol, so repeated subscriptions keep the first
            // generator and its price path.
            if (this.symbolPointsGenerators.ContainsKey(parameters.SymbolId)) return;

            // A generator is created only for symbols that have both a snapshot entry and a day
            // bar.
            if (!this.dataSource.MessageSymbolDictionary.TryGetValue(parameters.SymbolId, out var symbol)) return;

            if (!this.dataSource.DayBarsDictionary.TryGetValue(symbol.Id, out DayBar dayBar)) return;

            // Mid price of the day bar; if either side is NaN the sum is NaN, and the fixed
            // fallback below is used.
            double currentPrice = (dayBar.Bid + dayBar.Ask) / 2;

            if (double.IsNaN(currentPrice))
            {
                currentPrice = 1.11123;
            }

            // The first variable tick size, or 0.00001 when the list is null or empty; for
            // example, with 0.00001 each step moves between 0.00001 and 0.0002 and the price stays
            // between 0.00001 and 10 plus the starting price.
            var minChange = symbol.VariableTickList?.FirstOrDefault()?.TickSize ?? 0.00001;
            var pRand = new RandomQuoteGenerator(symbol, new RandomGenerationSettings
            {
                MinPriceChange = minChange,
                MaxPriceChange = 20 * minChange,
                PriceSupremum = 1000000 * minChange + currentPrice,
                PriceInfinum = minChange,
                MinVolume = symbol.MinLot,
                MaxVolume = symbol.MaxLot,
            })
            {
                // The generator starts from the day bar's mid price and produces 20 depth levels.
                BasePrice = currentPrice,
                Level2LevelsCount = 20,
            };

            // Storing the generator is what adds the symbol to the simulation loop.
            this.symbolPointsGenerators[parameters.SymbolId] = pRand;
        }

        protected override void MainSimulationLoopProcess(CancellationToken token)
        {
            try
            {
                // Enumerating a ConcurrentDictionary does not throw when SubscribeSymbol or
                // Disconnect change it at the same time; a generator added during a pass may or
                // may not be visited in that pass.
                foreach (RandomQuoteGenerator randomGenerator in this.symbolPointsGenerators.Values)
                {
                    //generate dom
                    foreach (QuotesHolder holder in randomGenerator.GenerateQuotes())
                    {
                        //push it
                        this.ProcessNewDom(holder);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged rather than propagated, but it ends the current pass, so
                // generators after the failing one get no quotes until the next pass.
                Core.Instance.Loggers.Log(ex);
            }
        }

        protected override void DelayMainSimulationLoopProcess(CancellationToken token)
        {
            if (this.emulatedHistoryDelayMs > 0)
            {
                // Waits the configured delay between passes; with a delay of 0 the loop does not
                // pause, and cancelling the token makes Wait throw OperationCanceledException.
                Task.Delay(this.emulatedHistoryDelayMs, token).Wait(token);
            }
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types",
            Justification = "Don't brake emulator vendor. " +
                            "Yes, this can fail, but we are ok with that.")]
        protected override void SaveQuote1ToDb(Quote quote)
        {
            // Saves each bid/ask quote as a single tick together with an interval that marks the
            // span since the previous quote as fully covered, so storage loads do not report that
            // span as missing.
            try
            {
                //we can measure time only between ticks
                if (!this.intervalFrom2ForTicks.TryGetValue(quote.SymbolId, out var intervalFrom))
                    intervalFrom = quote.Time.AddTicks(-1);

                // For example, if the last saved interval ended one tick after 10:00:00.000 and
                // this quote is at 10:00:00.500, the saved interval runs from 10:00:00.0000001 to
                // 10:00:00.5000001; the first quote of a symbol gets only the two-tick span around
                // itself.
                DateTime intervalTo = quote.Time.AddTicks(1);

                this.historyStorage?.Save(new HistoryInterval()
                {
                    Description = new HistoryDescription(quote.SymbolId, new HistoryAggregationTick(HistoryType.BidAsk)),
                    History = new HistoryItemTick[]
                    {
                        new()
                        {
                            Bid = quote.Bid,
                            Ask = quote.Ask,
                            BidSize = quote.BidSize,
                            AskSize = quote.AskSize,

                            TicksLeft = quote.Time.Ticks
                        }
                    },
                    Interval = new Interval<DateTime>(intervalFrom, intervalTo)
                }, false);

                // Updated only after Save returns, so a failed save leaves the previous end in
                // place and the next quote's interval covers the failed one's span too.
                this.intervalFrom2ForTicks[quote.SymbolId] = intervalTo;
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types",
            Justification = "Don't brake emulator vendor. " +
                            "Yes, this can fail, but we are ok with that.")]
        protected override void SaveQuote3ToDb(Last last)
        {
            try
            {
                //we can measure time only between ticks
                if (!this.intervalFrom1ForBars.TryGetValue(last.SymbolId, out var intervalFrom))
                    intervalFrom = last.Time.AddTicks(-1);

                DateTime intervalTo = last.Time.AddTicks(1);

                // Same scheme as for quotes, but for trades: one Last tick with price, size and
                // aggressor flag, and an interval that continues from the previous trade of the
                // symbol.
                this.historyStorage?.Save(new HistoryInterval()
                {
                    Description = new HistoryDescription(last.SymbolId, new HistoryAggregationTick(HistoryType.Last)),
                    History = new HistoryItemLast[]
                    {
                        new()
                        {
                            Price = last.Price,
                            Volume = last.Size,

                            TicksLeft = last.Time.Ticks,
                            AggressorFlag = last.AggressorFlag,
                        }
                    },
                    Interval = new Interval<DateTime>(intervalFrom, intervalTo)
                }, false);

                this.intervalFrom1ForBars[last.SymbolId] = intervalTo;
            }
            catch (Exception ex)
            {
                Core.Instance.Loggers.Log(ex);
            }
        }

        protected override void SaveMarkToDb(Mark mark)
        {
            //actually the method does nothing
        }

        private IList<IHistoryItem> LoadTicksTrades(HistoryRequestParameters parameters)
        {
            List<IHistoryItem> list = new List<IHistoryItem>();

            // The request is copied so that changing ForceReload and clamping ToTime do not alter
            // the caller's parameters.
            HistoryRequestParameters copy = parameters.Copy;
            copy.ForceReload = false;

            // Requests reaching into the future are cut at the current UTC time.
            if (copy.ToTime > Core.Instance.TimeUtils.DateTimeUtcNow)
                copy.ToTime = Core.Instance.TimeUtils.DateTimeUtcNow;

            // Each loaded interval's items are flattened into one list; if there is no storage, or
            // the load returns null, the result is empty.
            list.AddRange(this.historyStorage?.Load(copy, out _)?.SelectMany(x => x.History) ?? new List<IHistoryItem>(0));

            return list;
        }

        private IList<IHistoryItem> LoadTicksL1(HistoryRequestParameters parameters)
        {
            List<IHistoryItem> list = new List<IHistoryItem>();

            HistoryRequestParameters copy = parameters.Copy;
            copy.ForceReload = false;

            // Identical to the trades path except that the clock is read once; the request's
            // aggregation, here BidAsk ticks, decides which stored series is loaded.
            DateTime now = Core.Instance.TimeUtils.DateTimeUtcNow;
            if (copy.ToTime > now)
                copy.ToTime = now;

            list.AddRange(this.historyStorage?.Load(copy, out _)?.SelectMany(x => x.History) ?? new List<IHistoryItem>(0));

            return list;
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types",
            Justification = "Don't brake emulator vendor. " +
                            "Yes, this can fail, but we are ok with that.")]
        [SuppressMessage("Maintainability", "CA1508:Avoid dead conditional code",
            Justification = "Lots of place where condition is supposedly invalid, but confidence analizer produces false positives")]
        private IList<IHistoryItem> LoadTime(HistoryRequestParameters requestParameters)
        {
            List<IHistoryItem> history = new();
            // Copies the request so that clamping ToTime and disabling ForceReload stay local to
            // this call.
            requestParameters = new HistoryRequestParameters(requestParameters) { ForceReload = false };
            var cancellationToken = requestParameters.CancellationToken;

            if (!this.dataSource.MessageSymbolDictionary.TryGetValue(requestParameters.SymbolId, out var messageSymbolInfo))
                return history;

            if (requestParameters.Aggregation is not HistoryAggregationTime aggregation)
                return history;

            // Last-price bars are produced only for symbols of the DEFAULT volume type; the others
            // get an empty list.
            if (aggregation.HistoryType == HistoryType.Last && messageSymbolInfo.VolumeType != SymbolVolumeType.DEFAULT)
            {
                //do not support this type of history generation now
                return history;
            }

            if (!this.dataSource.DayBarsDictionary.TryGetValue(requestParameters.SymbolId, out DayBar lastDayBar))
                return history;

            DateTime now = Core.Instance.TimeUtils.DateTimeUtcNow;
            // Clamping to now keeps the generated bars from extending past the present.
            if (requestParameters.ToTime > now)
                requestParameters.ToTime = now;

            //generate history elements

            List<HistoryRequestParameters> toGenerate = new List<HistoryRequestParameters> { requestParameters };
            // Stored bars come back directly and the ranges with no stored bars come back through
            // toGenerate; if there is no storage the null-conditional skips the call, the out
            // value is never written, and the whole request stays listed as missing.
            history.AddRange(this.historyStorage?.Load(requestParameters, out toGenerate)?.SelectMany(l1 => l1.History) ?? new List<IHistoryItem>(0));

            List<HistoryRequestParameters> useLastToCreateBidAsk = new List<HistoryRequestParameters>();
            foreach (HistoryRequestParameters missingRange in toGenerate)
            {
                // Bid, Ask and other time-bar types are built from BidAsk ticks; Last bars are
                // built from trade ticks.
                HistoryType tickType = aggregation.HistoryType == HistoryType.Last ? HistoryType.Last : HistoryType.BidAsk;

                HistoryRequestParameters tickRequest = new HistoryRequestParameters(missingRange)
                {
                    //we anyway load ticks, time-aggregation is not important and would affect performance
                    Aggregation = new HistoryAggregationTick(tickType),
                };

                // Loads raw ticks for the missing range; when ticks exist, bars are aggregated
                // from them instead of being generated randomly.
                var histTicks = this.historyStorage?.Load(tickRequest, out _)?.SelectMany(l1 => l1.History)?.ToList();

                HistoryHolder histTicksNew = null;

                // For bid/ask-based bars of DEFAULT-volume symbols, trades in the same range are
                // first turned into Last bars so their volumes can be copied onto the matching
                // bid/ask bars.
                if (aggregation.HistoryType != HistoryType.Last)
                {
                    if (messageSymbolInfo.VolumeType == SymbolVolumeType.DEFAULT)
                    {
                        //  use T Time volume
                        HistoryRequestParameters tradeRequest = new HistoryRequestParameters(missingRange)
                        {
                            Aggregation = new HistoryAggregationTick(HistoryType.Last),
                        };

                        var histTicks1 = this.historyStorage?.Load(tradeRequest, out _)?.SelectMany(l1 => l1.History)?.ToList();

                        if (histTicks1 is { Count: > 0 })
                        {
                            histTicksNew = this.GenerateAndSave(tradeRequest, new HistoryHolder(histTicks1, tradeRequest, 100), aggregation.Period, HistoryType.Last);
                        }
                    }
                }

                if (histTicks is not null && histTicks.Count > 0)
                {
                    // Aggregates the stored ticks into bars of the requested period and type,
                    // taking volume from any Last bars built above, and saves the bars so later
                    // loads find them stored.
                    HistoryHolder histTicksNew2 = this.GenerateAndSave(tickRequest, new HistoryHolder(histTicks, tickRequest, 100), aggregation.Period, aggregation.HistoryType, histTicksNew?.History);
                    history.AddRange(histTicksNew2.History);
                    // Ranges served from ticks are collected here and removed after the loop,
                    // because toGenerate cannot be modified while it is being enumerated.
                    useLastToCreateBidAsk.Add(missingRange);
                }
            }

            foreach (var toRemove in useLastToCreateBidAsk)
            {
                toGenerate.Remove(toRemove);
            }

            // Reference price taken from the day bar; used as the default starting price and to
            // raise the price ceiling.
            double minPriceChange = Pips(lastDayBar, aggregation.HistoryType);
            // Unlike SubscribeSymbol, only a null list falls back to 0.00001; an empty list makes
            // the index throw.
            double minChange = messageSymbolInfo.VariableTickList?[0].TickSize ?? 0.00001;

            foreach (HistoryRequestParameters missingRange in toGenerate)
            {
                // Each range has its own try, so a failure is logged and the next range is still
                // generated; cancellation breaks out and returns whatever has been collected so
                // far.
                try
                {
                    if (cancellationToken.IsCancellationRequested)
                        break;

                    var iA = missingRange.Copy;
                    iA.FromTime -= new TimeSpan(0, 3, 0);
                    iA.ToTime = missingRange.FromTime.AddTicks(-1);
                    // Last stored item in the three minutes before the range; its Close becomes
                    // the price where the generated bars meet existing history on the left.
                    var nodeA = this.historyStorage?.Load(iA, out _)?.SelectMany(l1 => l1.History)?.LastOrDefault();

                    if (cancellationToken.IsCancellationRequested)
                        break;

                    var iB = missingRange.Copy;
                    iB.FromTime = missingRange.ToTime.AddTicks(1);
                    iB.ToTime += new TimeSpan(0, 3, 0);
                    // First stored item in the three minutes after the range; its Open is where
                    // generation starts on the right, so the new bars join the later history.
                    var nodeB = this.historyStorage?.Load(iB, out _)?.SelectMany(l1 => l1.History)?.FirstOrDefault();

                    if (cancellationToken.IsCancellationRequested)
                        break;

                    //У нас и так есть информация по этому диапазону
                    if ((missingRange.ToTime - missingRange.FromTime).Ticks / aggregation.Period.Ticks < 1)
                        continue;

                    // Number of simulation passes that fit in one bar; for example, MIN1 with a
                    // 500 ms delay gives 60000 / 500 = 120, so the bar moves up to 12 ticks' worth
                    // of price and holds 96 to 144 ticks.
                    double stepCount = aggregation.Period.Ticks * 1.0 / TimeSpan.FromMilliseconds(this.emulatedHistoryDelayMs).Ticks;
                    long timeStep = aggregation.Period.Ticks;

                    // Volumes stay 0 unless the volume type is DEFAULT, and tick counts stay 0
                    // when the volume type is TICKS.
                    var pRand = new RandomHistoryGenerator(new RandomGenerationSettings
                    {
                        MinPriceChange = minChange,
                        MaxPriceChange = minChange * stepCount / 10,
                        PriceSupremum = 1000000 * minChange + minPriceChange,
                        PriceInfinum = minChange,
                        MinVolume = messageSymbolInfo.VolumeType == SymbolVolumeType.DEFAULT ? messageSymbolInfo.MinLot : 0,
                        MaxVolume = messageSymbolInfo.VolumeType == SymbolVolumeType.DEFAULT ? messageSymbolInfo.MaxLot : 0,

                        MinTicks = messageSymbolInfo.VolumeType != SymbolVolumeType.TICKS ? stepCount * 0.8 : 0,
                        MaxTicks = messageSymbolInfo.VolumeType != SymbolVolumeType.TICKS ? stepCount * 1.2 : 0,
                    })
                    {
                        // Generation starts at the range's end, at the next bar's open or at the
                        // reference price, and runs back toward the range's start; a NaN end price
                        // leaves the left end unconstrained when no earlier bar exists.
                        StartPoint = new PricePoint(missingRange.ToTime.Ticks, nodeB != null ? nodeB[PriceType.Open] : minPriceChange),
                        EndPoint = new PricePoint(missingRange.FromTime.Ticks, nodeA != null ? nodeA[PriceType.Close] : double.NaN),

                        MinXStep = timeStep,
                        MaxXStep = timeStep,
                    };

                    // Points are generated first and then turned into bars, with cancellation
                    // checked between the two steps.
                    pRand.GeneratePoints(cancellationToken);

                    if (cancellationToken.IsCancellationRequested)
                        break;

                    var result = pRand.CreateBarItems(cancellationToken);

                    if (cancellationToken.IsCancellationRequested)
                        break;

                    history.AddRange(result);

                    var migInt = new HistoryHolder(result, missingRange, 100);

                    // Daily bars also update the day bar as if the server had sent a new one.
                    if (aggregation.Period == Period.DAY1)
                        this.FireNewDayBarMessage(migInt);

                    // Saving the generated bars means the next request for this range loads them
                    // instead of generating different random bars.
                    this.historyStorage?.Save(migInt.ToHistoryInterval(), true);
                }
                catch (Exception ex)
                {
                    Core.Instance.Loggers.Log(ex);
                }
            }

            return history;
        }

        [SuppressMessage("Design", "CA1031:Do not catch general exception types",
            Justification = "Don't brake emulator vendor. " +
                            "Yes, this can fail, but we are ok with that.")]
        private void InitStorage(HistoryRequestParameters parameters)
        {
            if (!this.dataSource.MessageSymbolDictionary.TryGetValue(parameters.SymbolId, out var messageSymbolInfo))
                return;

            if (!this.dataSource.DayBarsDictionary.TryGetValue(parameters.SymbolId, out DayBar lastDayBar))
                return;

            HistoryRequestParameters itemRequest = new HistoryRequestParameters(parameters)
            {
                FromTime = Core.Instance.TimeUtils.DateTimeUtcNow.AddDays(-5),
                ToTime = Core.Instance.TimeUtils.DateTimeUtcNow,
                CancellationToken = this.cancellationTokenSource.Token,
            };

            double minPriceChange = Pips(lastDayBar, HistoryType.Last);
            double minChange = messageSymbolInfo.VariableTickList?[0].TickSize ?? 0.00001;
            // The tick spacing equals the loop delay; for example, 500 ms gives 5,000,000 ticks,
            // spacing varies between 250 and 750 ms, and five days comes to roughly 864,000 ticks.
            long timeStep = new TimeSpan(0, 0, 0, 0, this.emulatedHistoryDelayMs).Ticks;

            RandomHistoryGenerator pRand = new RandomHistoryGenerator(new RandomGenerationSettings
            {
                MinPriceChange = minChange,
                MaxPriceChange = 20 * minChange,
                PriceSupremum = 1000000 * minChange + minPriceChange,
                PriceInfinum = minChange,
                MinVolume = messageSymbolInfo.MinLot,
                MaxVolume = messageSymbolInfo.MaxLot,
            });

            // Like LoadTime, generation runs backward from now at the reference price toward the
            // start time, which has no fixed price.
            pRand.StartPoint = new PricePoint(itemRequest.ToTime.Ticks, minPriceChange);
            pRand.EndPoint = new PricePoint(itemRequest.FromTime.Ticks, double.NaN);

            pRand.MinXStep = timeStep / 2;
            pRand.MaxXStep = timeStep * 1.5;

            pRand.GeneratePoints(itemRequest.CancellationToken);

            HistoryRequestParameters t = new HistoryRequestParameters(itemRequest)
            {
                Aggregation = new HistoryAggregationTick(HistoryType.BidAsk),
            };

            var histTicks = pRand.CreateTickItems(itemRequest.CancellationToken);
            // The generated ticks are reversed before they are saved, so the list is in the
            // opposite of the order the backward generation produced it.
            histTicks = histTicks.Reverse().ToList();

            HistoryHolder migT = new HistoryHolder(histTicks, t, 100);
            // The bid/ask ticks are saved first, so they stay stored even if a later step is
            // cancelled.
            this.historyStorage?.Save(migT.ToHistoryInterval(), true);

            HistoryHolder migIVol = null;

            // Trades are synthesized only for DEFAULT-volume symbols, from the moves between
            // consecutive quotes: a rising ask yields buy trades and a falling bid yields sell
            // trades.
            if (messageSymbolInfo.VolumeType == SymbolVolumeType.DEFAULT)
            {
                //Genegate BidAsk-Point
                Random rand = new Random();

                const int emulatorPointProbability = 50; //range from 0 to 100. 50 - emulate point with probability 50%

                List<IHistoryItem> points = new List<IHistoryItem>();

                for (int i = 1; i < histTicks.Count; i++)
                {
                    if (itemRequest.CancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    HistoryItemTick prevItem = histTicks[i - 1] as HistoryItemTick;
                    HistoryItemTick currItem = histTicks[i] as HistoryItemTick;

                    // All trades created from one quote pair take consecutive tick times starting
                    // at the current quote's time, so no two of them share a timestamp.
                    long ticksLeft = currItem.TicksLeft;

                    if (prevItem.Ask < currItem.Ask)
                    {
                        // diff is the number of tick-size steps the ask rose; for example, 1.10000
                        // to 1.10003 with a tick size of 0.00001 gives 3 candidate trades.
                        double lastP = prevItem.Ask, diff = (currItem.Ask - prevItem.Ask) / minChange;
                        for (int p = 0; p < diff; p++)
                        {
                            if (rand.Next(emulatorPointProbability) % emulatorPointProbability == 0)
                            {
                                // The random volume lies between MinLot and MaxLot and is then
                                // rounded to a multiple of MinLot.
                                double volume = rand.NextInRange(messageSymbolInfo.MinLot, messageSymbolInfo.MaxLot);

                                // The price advances only when a trade is emitted, so emitted
                                // trades climb one step at a time from the previous ask; if only
                                // one of the three candidates is emitted, its price is 1.10001.
                                lastP += minChange;
                                HistoryItemLast tick = new HistoryItemLast
                                {
                                    TicksLeft = ticksLeft++,
                                    Price = lastP.RoundToStep(minChange),
                                    Volume = volume.RoundToStep(messageSymbolInfo.MinLot),
                                    AggressorFlag = AggressorFlag.BUY,
                                };

                                points.Add(tick);
                            }
                        }
                    }

                    if (prevItem.Bid > currItem.Bid)
                    {
                        // Mirror of the ask case: each tick-size step the bid fell is a candidate
                        // sell trade, and the price steps downward from the previous bid.
                        double lastP = prevItem.Bid, diff = (prevItem.Bid - currItem.Bid) / minChange;
                        for (int p = 0; p < diff; p++)
                        {
                            if (itemRequest.CancellationToken.IsCancellationRequested)
                            {
                                return;
                            }

                            if (rand.Next(emulatorPointProbability) % emulatorPointProbability == 0)
                            {
                                double volume = rand.NextInRange(messageSymbolInfo.MinLot, messageSymbolInfo.MaxLot);

                                lastP -= minChange;
                                HistoryItemLast tick = new HistoryItemLast
                                {
                                    TicksLeft = ticksLeft++,
                                    Price = lastP.RoundToStep(minChange),
                                    Volume = volume.RoundToStep(messageSymbolInfo.MinLot),
                                    AggressorFlag = AggressorFlag.SELL,
                                };

                                points.Add(tick);
                            }
                        }
                    }
                }

                HistoryRequestParameters t2 = new HistoryRequestParameters(itemRequest)
                {
                    Aggregation = new HistoryAggregationTick(HistoryType.Last),
                };

                migIVol = new HistoryHolder(points, t2, 100);
                // The synthesized trades are saved as Last ticks covering the whole five-day
                // window.
                this.historyStorage?.Save(migIVol.ToHistoryInterval(), true);
            }

            if (itemRequest.CancellationToken.IsCancellationRequested)
            {
                return;
            }

            HistoryHolder migTb1 = null;

            if (messageSymbolInfo.VolumeType == SymbolVolumeType.DEFAULT)
            {
                // Minute Last bars are built from the synthesized trades first, because the Bid
                // and Ask minute bars below copy their volumes.
                migTb1 = this.GenerateAndSave(itemRequest, migIVol, Period.MIN1, HistoryType.Last);
            }

            if (itemRequest.CancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Bid and Ask bars are built from the same bid/ask ticks; each takes its volume from
            // the Last bar with the same start time, when one exists.
            this.GenerateAndSave(itemRequest, migT, Period.MIN1, HistoryType.Bid, migTb1?.History);

            if (itemRequest.CancellationToken.IsCancellationRequested)
            {
                return;
            }

            this.GenerateAndSave(itemRequest, migT, Period.MIN1, HistoryType.Ask, migTb1?.History);

            if (itemRequest.CancellationToken.IsCancellationRequested)
            {
                return;
            }

            HistoryHolder migTb2 = null;

            if (messageSymbolInfo.VolumeType == SymbolVolumeType.DEFAULT)
            {
                migTb2 = this.GenerateAndSave(itemRequest, migIVol, Period.DAY1, HistoryType.Last);
                // Each daily series that is built also updates the day bar, imitating a server
                // message.
                this.FireNewDayBarMessage(migTb2);
            }

            if (itemRequest.CancellationToken.IsCancellationRequested)
            {
                return;
            }

            var migb = this.GenerateAndSave(itemRequest, migT, Period.DAY1, HistoryType.Bid, migTb2?.History);
            this.FireNewDayBarMessage(migb);

            if (itemRequest.CancellationToken.IsCancellationRequested)
            {
                return;
            }

            var mig2 = this.GenerateAndSave(itemRequest, migT, Period.DAY1, HistoryType.Ask, migTb2?.History);
            this.FireNewDayBarMessage(mig2);
        }

        /// <summary>
        /// Aggregates the given items into bars of the given period and type with the platform's
        /// history processor, optionally overwrites bar volumes with those of matching bars from a
        /// second list, saves the result and returns it.
        /// </summary>
        private HistoryHolder GenerateAndSave(HistoryRequestParameters msgInt, HistoryHolder migInt, Period period, HistoryType historyType, IList<IHistoryItem> addTicksToBarVolume = null)
        {
            HistoryRequestParameters newRequest1 = new HistoryRequestParameters(msgInt)
            {
                Aggregation = new HistoryAggregationTime(period, historyType),
            };

            var aHistory = Core.Instance.HistoryAggregations.CreateHistoryProcessor(newRequest1);
            var histTb1 = aHistory.AggregateHistory(migInt);

            if (addTicksToBarVolume != null)
            {
                // Index of the first volume bar not yet matched; it only moves forward, so the
                // scan is a single merge pass that assumes both lists ascend by TicksLeft.
                int lowHitemRightBorder = 0;
                for (int i = 0; i < histTb1.Count; i++)
                {
                    if (histTb1[i] is not HistoryItemBar itemBar)
                        continue;

                    for (int j = lowHitemRightBorder; j < addTicksToBarVolume.Count; j++)
                    {
                        // Scanning stops at the first item that is not a bar; bars with no
                        // matching volume bar keep the volume from aggregation.
                        if (addTicksToBarVolume[j] is not HistoryItemBar itemBarVolume)
                            break;

                        if (itemBar.TicksLeft == itemBarVolume.TicksLeft)
                        {
                            itemBar.Volume = itemBarVolume.Volume;
                            // For example, with bars at 10:00, 10:01 and 10:02 and volume bars at
                            // 10:01 and 10:02, the 10:00 bar stops at the first volume bar because
                            // it is earlier, 10:01 matches index 0 and moves the border to 1, and
                            // 10:02 matches index 1.
                            lowHitemRightBorder = ++j;
                            break;
                        }

                        if (itemBar.TicksLeft < itemBarVolume.TicksLeft)
                        {
                            break;
                        }
                    }
                }
            }

            HistoryHolder migInt2 = new HistoryHolder(histTb1, newRequest1, 100);
            // The bars are saved before they are returned, so callers can pass the returned
            // History as the volume source for the next series.
            this.historyStorage?.Save(migInt2.ToHistoryInterval(), true);
            return migInt2;
        }

        private void FireNewDayBarMessage(HistoryHolder history)
        {
            //imitate message coming from server

            var msg = this.dayBarMessageCreator.UpdateByHistory(history);
            // UpdateByHistory may produce no message, in which case nothing is pushed.
            if (msg != null) this.PushMessage(msg);
        }

        /// <summary>
        /// Picks a reference price from the day bar, preferring the requested side and skipping NaN
        /// values; for example, an Ask request with Ask NaN and Bid 1.2 returns 1.2.
        /// </summary>
        private static double Pips(DayBar dayBar, HistoryType ht)
        {
            const double defaultPrice = 1.11123;

            // Medium averages Ask and Bid only when both are present, and otherwise falls back to
            // a single value; any other history type gets the fixed default.
            return ht switch
            {
                HistoryType.Ask => !double.IsNaN(dayBar.Ask)
                    ? dayBar.Ask
                    : !double.IsNaN(dayBar.Bid)
                        ? dayBar.Bid
                        : !double.IsNaN(dayBar.Last)
                            ? dayBar.Last
                            : defaultPrice,
                HistoryType.Bid => !double.IsNaN(dayBar.Bid)
                    ? dayBar.Bid
                    : !double.IsNaN(dayBar.Ask)
                        ? dayBar.Ask
                        : !double.IsNaN(dayBar.Last)
                            ? dayBar.Last
                            : defaultPrice,
                HistoryType.Last => !double.IsNaN(dayBar.Last)
                    ? dayBar.Last
                    : !double.IsNaN(dayBar.Ask)
                        ? dayBar.Ask
                        : !double.IsNaN(dayBar.Bid)
                            ? dayBar.Bid
                            : defaultPrice,
                HistoryType.Medium => !double.IsNaN(dayBar.Ask) && !double.IsNaN(dayBar.Bid)
                    ? (dayBar.Ask + dayBar.Bid) / 2
                    : !double.IsNaN(dayBar.Ask)
                        ? dayBar.Ask
                        : !double.IsNaN(dayBar.Bid)
                            ? dayBar.Bid
                            : !double.IsNaN(dayBar.Last)
                                ? dayBar.Last
                                : defaultPrice,
                _ => defaultPrice
            };
        }
    }
}
