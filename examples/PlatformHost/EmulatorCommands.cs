/*
 * Runs the replay command: it connects a vendor as ConnectionCommands does, waits for the picked
 * symbols' first day bars, builds the emulator snapshot from them, writes the symbols' quote cache
 * to a folder and prints each cached record. The snapshot and the cache file then feed two
 * optional steps: a backtest played through the console connection, and the backtest result
 * connection opened on a result folder. Each step registers its own vendor, connects its own
 * connection and disconnects it in a finally block, and the first connection stays open until both
 * steps are done.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using TradingPlatform.BusinessLayer.Serialization;
using TradingPlatform.BusinessLayer.Utils.Storage;
using TradingPlatform.BusinessLayer.Utils.UserTradesLocalStorage;

namespace PlatformHost
{
    /// <summary>The simulation library's jobs (005): a symbol's market-replay quote cache and the emulator's snapshot.</summary>
    public static class EmulatorCommands
    {
        public const string Usage = "replay <vendor> [data=FILE] [Setting=value ...] symbol=NAME[,NAME...] from=TIME to=TIME [folder=DIR] [source=LAST|BidAsk|...] [schema=OHLC|Open|Close|EveryPriceInsideBar] [balance=N] [result=DIR] [backtest=console]   write the symbol's market-replay quote cache, print it and the emulator snapshot; result=DIR: connect the backtest result connection (038) on the folder (made from the snapshot where it holds none) and print what it shows; backtest=console: run the backtest of the cache through the console connection (049) and its console's stand-in";

        /// <summary>
        /// Returns 2 without a vendor name, 1 when a connection or the console backtest fails,
        /// otherwise 0 or ShowBacktestResult's result; a missing from= or to= throws
        /// ArgumentException.
        /// </summary>
        public static int Replay(ModuleRegistry registry, string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            var options = PresentationCommands.ParseKeyValues(args.Skip(1));
            using var standIns = options.Remove("data", out string data) ? new ConnectionCommands.StandIns(data, options) : null;
            options.Remove("symbol", out string symbolName);
            var from = DateTime.Parse(options.Remove("from", out string f) ? f : throw new ArgumentException("from= is missing"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            var to = DateTime.Parse(options.Remove("to", out string t) ? t : throw new ArgumentException("to= is missing"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
            string folder = options.Remove("folder", out string d) ? d : Path.Combine(Path.GetTempPath(), "replay");
            // Source and schema are parsed below by enum name with case counted, so the text must
            // match a member's name exactly.
            string source = options.Remove("source", out string s) ? s : nameof(HistoryPlayerSourceType.LAST);
            string schema = options.Remove("schema", out string m) ? m : nameof(ModellingSchema.OHLC);
            // The starting balance handed to PrepareSnapshot, 100000 when none is given.
            double balance = options.Remove("balance", out string b) ? double.Parse(b, CultureInfo.InvariantCulture) : 100000;
            options.Remove("result", out string resultFolder);
            options.Remove("backtest", out string backtest);

            var connection = ConnectionCommands.CreateConnection(registry, args[0], options);
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            if (!result.Success)
                return 1;
            try
            {
                // symbol=NAME,NAME: an item of the library's list for each symbol
                var items = (symbolName ?? string.Empty).Split(',').Select(n => new SymboltemMarketReplay { Symbol = PresentationCommands.FindSymbol(n, connection) }).ToArray();
                // Every item gets the same history source and modelling schema.
                foreach (var item in items)
                {
                    item.DomQuoteGenerationParameters.HistoryType = Enum.Parse<HistoryPlayerSourceType>(source);
                    item.DomQuoteGenerationParameters.ModellingSchema = Enum.Parse<ModellingSchema>(schema);
                }

                // the symbols picked show their quotes first, as they do on the platform's screens: the snapshot takes their day bars
                var waiting = items.Select(i => i.Symbol).ToHashSet();
                // The countdown starts at the number of distinct symbols, so symbol=A,A waits for
                // one bar; Remove is true only the first time a symbol is seen, so later bars
                // never signal twice, and the lock guards the set against handlers running on
                // several threads at once.
                using (var quoted = new CountdownEvent(waiting.Count))
                {
                    // Kept in a variable so that the same delegate can be detached below.
                    SymbolDayBarHandler onDayBar = (symbol, _) => { lock (waiting) if (waiting.Remove(symbol)) quoted.Signal(); };
                    foreach (var symbol in waiting.ToList())
                        symbol.NewDayBar += onDayBar;
                    // The wait's result is ignored: after 10 s the snapshot is built with whatever
                    // day bars have come.
                    quoted.Wait(TimeSpan.FromSeconds(10));
                    foreach (var item in items)
                        item.Symbol.NewDayBar -= onDayBar;
                }
                var snapshot = SnapshotUtils.PrepareSnapshot(items, balance, 1);
                Console.WriteLine($"snapshot: symbols={string.Join(",", snapshot.SymbolMessages.Select(x => x.Name))} accounts={string.Join(",", snapshot.AccountMessages.Select(a => $"{a.AccountId}={a.Balance}"))}"
                    + string.Concat(snapshot.DayBars.Select(d => $" day bar {d.SymbolId}: open={d.Open} high={d.High} low={d.Low} change={d.Change}")));

                // Writes quotes_cache.bin into folder for the items between from and to, passing
                // progress texts to Progress.
                MarketReplayUtils.CacheHistorySingleFile(items, folder, from, to, CancellationToken.None, new Progress());
                // File.OpenRead shares the file for reading, so the console backtest below can
                // still open the cache while this stream stays open until the method ends.
                using var stream = File.OpenRead(Path.Combine(folder, "quotes_cache.bin"));
                QuotesHolder quote;
                // Records are protobuf messages, each preceded by a base-128 length;
                // DeserializeWithLengthPrefix returns null at the end of the stream, which ends
                // the loop.
                while ((quote = ProtoBuf.Serializer.DeserializeWithLengthPrefix<QuotesHolder>(stream, ProtoBuf.PrefixStyle.Base128)) != null)
                {
                    // a record carries the unique id of the item (its symbol) that it was made for
                    if (quote.Dom != null)
                        Console.WriteLine($"{quote.QuoteTime:o} {snapshot.SymbolMessageByUid[quote.Dom.SymbolId].Name} book bid={quote.Dom.Bids.FirstOrDefault()?.Price} ask={quote.Dom.Asks.FirstOrDefault()?.Price}");
                    // A record may hold both a book and a trade, and it then prints two lines.
                    if (quote.Last != null)
                        Console.WriteLine($"{quote.QuoteTime:o} {snapshot.SymbolMessageByUid[quote.Last.SymbolId].Name} trade {quote.Last.Price} x {quote.Last.Size}");
                }
                // Only the exact text console runs the backtest, and its failure returns 1 before
                // any result folder is shown.
                if (backtest == "console" && RunConsoleBacktest(registry, snapshot, Path.Combine(folder, "quotes_cache.bin"), from, to) != 0)
                    return 1;
                return resultFolder == null ? 0 : ShowBacktestResult(registry, resultFolder, snapshot, items.Select(i => i.Symbol).ToArray(), from, to);
            }
            finally
            {
                // Disconnects the replayed connection after both optional steps, whether they
                // return or throw.
                connection.Disconnect();
            }
        }

        /// <summary>
        /// The console connection (049): its console (the stand-in, here on a free port of 127.0.0.1) plays the
        /// quote cache; prints the progress, the end and the result's accounts, and the trades it played.
        /// </summary>
        private static int RunConsoleBacktest(ModuleRegistry registry, SnapshotData snapshot, string cache, DateTime from, DateTime to)
        {
            // Port 0 lets the system pick a free port, which is read back from console.Port for
            // the start options below; the console is disposed last, after the finally block.
            using var console = new BacktestingConsole.BacktestingConsoleServer("127.0.0.1", 0);
            var type = registry.Find("vendor", "ConsoleConnectVendor");
            // Unlike CreateConnection, this lookup finds only a public GetVendorMetaData.
            var metaData = (VendorMetaData)type.GetMethod("GetVendorMetaData").Invoke(null, null);
            Core.Instance.Connections.RegisterVendor(metaData, () => (Vendor)Activator.CreateInstance(type));
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = metaData.VendorName, VendorName = metaData.VendorName });
            var settings = connection.Info.Settings;
            // The snapshot setting receives the SnapshotData object itself, while the cache
            // setting receives the file path.
            settings.GetItemByName("Snapshot path").Value = snapshot;
            settings.GetItemByName("Quotes cache path").Value = cache;
            settings.GetItemByName("From").Value = from;
            settings.GetItemByName("To").Value = to;
            settings.GetItemByName("CONSOLE_START_PARAMETERS").Value = new ConsoleStartup.ConsoleStartupOptions { SocketAddress = "127.0.0.1", SocketPort = console.Port };
            using var ended = new ManualResetEventSlim();
            // Every subscribed message is printed, and the all-quotes-sent message also releases
            // the wait below.
            Action<CustomMessage> print = m =>
            {
                Console.WriteLine(m is EmulatorBasedHelper.CustomMessages.CustomMessageEmulatorProgress p ? $"backtest progress: {p.LastQuoteTime:o}" : $"backtest: {m.GetType().Name}");
                if (m is EmulatorBasedHelper.CustomMessages.CustomMessageAllQuotesHaveBeenSent)
                    ended.Set();
            };
            // Subscribed before Connect so that no message sent while connecting is missed.
            Core.Instance.SubscribeToCustomMessages(print, new[] { 666, 667, 17 });
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            try
            {
                // Fails with 1 when the connection fails or no end message comes within 30 s.
                if (!result.Success || !ended.Wait(TimeSpan.FromSeconds(30)))
                    return 1;
                // The result (the backtest's accounts, symbols, positions...) follows the end message.
                var deadline = DateTime.UtcNow.AddSeconds(5);
                while (!Core.Instance.Accounts.Any(a => a.Connection == connection) && DateTime.UtcNow < deadline)
                    Thread.Sleep(10);
                // Accounts are printed first, then each snapshot symbol's tick trades, looked up
                // by its unique id, from from to one tick (100 ns) past to.
                foreach (var account in Core.Instance.Accounts.Where(a => a.Connection == connection))
                    Console.WriteLine($"backtest account: {account.Id} balance={account.Balance}");
                // The quotes of a simulated symbol carry the unique id of the item it was chosen for.
                foreach (var (id, symbol) in snapshot.SymbolMessageByUid)
                    foreach (var trade in connection.Vendor.LoadHistory(new HistoryRequestParameters { SymbolId = id, Aggregation = new HistoryAggregationTick(HistoryType.Last), FromTime = from, ToTime = to.AddTicks(1) }).OfType<HistoryItemLast>())
                        Console.WriteLine($"backtest trade: {symbol.Name} {trade.TimeLeft:o} {trade.Price} x {trade.Volume}");
                return 0;
            }
            finally
            {
                // Unsubscribing before the using declarations dispose ended keeps a late message
                // from setting a disposed event.
                Core.Instance.UnsubscribeFromCustomMessages(print);
                connection.Disconnect();
            }
        }

        /// <summary>
        /// The backtest result connection (038) on a result folder: its snapshot, trades and order history
        /// files (a folder without them gets the emulator snapshot and empty storages), with the real symbol
        /// for its charts.
        /// </summary>
        private static int ShowBacktestResult(ModuleRegistry registry, string folder, SnapshotData snapshot, Symbol[] reals, DateTime from, DateTime to)
        {
            // Only missing files are written, so a folder from an earlier run keeps its snapshot,
            // trades and order history; each new storage is disposed at once, leaving just its
            // empty file.
            Directory.CreateDirectory(folder);
            if (!File.Exists(Path.Combine(folder, "Snapshot.xml")))
                Serializer.SerializeXML(Path.Combine(folder, "Snapshot.xml"), new IXElementSerialization[] { snapshot });
            if (!File.Exists(Path.Combine(folder, "UserTrades.bin")))
                UsersTradesStorage.Create(Path.Combine(folder, "UserTrades.bin")).Dispose();
            if (!File.Exists(Path.Combine(folder, "OrdersHistory.bin")))
                OrdersHistoryStorage.Create(Path.Combine(folder, "OrdersHistory.bin")).Dispose();

            // The vendor offers no default connection: the platform makes one when it shows a result.
            var type = registry.Find("vendor", "BacktestResultVendor");
            var metaData = (VendorMetaData)type.GetMethod("GetVendorMetaData").Invoke(null, null);
            Core.Instance.Connections.RegisterVendor(metaData, () => (Vendor)Activator.CreateInstance(type));
            var connection = Core.Instance.Connections.CreateConnection(new ConnectionInfo { Name = metaData.VendorName, VendorName = metaData.VendorName });
            connection.Info.Settings.GetItemByName("ResultPath").Value = folder;
            // Keyed by symbol id, so ToDictionary throws ArgumentException when two of the symbols
            // share an id.
            connection.Info.Settings.GetItemByName("Symbols").Value = reals.ToDictionary(r => r.Id);
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            if (!result.Success)
                return 1;
            try
            {
                foreach (var account in Core.Instance.Accounts.Where(a => a.Connection == connection))
                    Console.WriteLine($"result account: {account.Id} balance={account.Balance}");
                foreach (var position in Core.Instance.Positions.Where(p => p.Connection == connection))
                    Console.WriteLine($"result position: {position.Symbol} {position.Side} {position.Quantity} @ {position.OpenPrice}");
                foreach (var trade in connection.Vendor.GetTrades(new TradesHistoryRequestParameters { From = from, To = to }))
                    Console.WriteLine($"result trade: {trade.SymbolId} {trade.Side} {trade.Quantity} @ {trade.Price}");
                // Each real symbol is fetched again through this connection by its id, and its
                // MIN1 bars between from and to are printed.
                foreach (var symbol in reals.Select(r => connection.GetSymbol(r.Id)))
                {
                    var bars = symbol.GetHistory(new HistoryAggregationTime(Period.MIN1, symbol.HistoryType), from, to);
                    // With SeekOriginHistory.Begin, index i counts from the oldest bar, and the
                    // close is read by casting the item to HistoryItemBar.
                    for (int i = 0; i < bars.Count; i++)
                        Console.WriteLine($"result bar: {symbol.Name} {bars[i, SeekOriginHistory.Begin].TimeLeft:o} close={((HistoryItemBar)bars[i, SeekOriginHistory.Begin]).Close}");
                }
                return 0;
            }
            finally
            {
                connection.Disconnect();
            }
        }

        /// <summary>
        /// Prints every progress text the cache writer reports on a line of its own.
        /// </summary>
        private sealed class Progress : IProgress<string>
        {
            public void Report(string value) => Console.WriteLine(value);
        }
    }
}
