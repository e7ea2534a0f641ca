using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models;
using TradingPlatform.BusinessLayer;

namespace PlatformHost
{
    /// <summary>The simulation library's jobs (005): a symbol's market-replay quote cache and the emulator's snapshot.</summary>
    public static class EmulatorCommands
    {
        public const string Usage = "replay <vendor> [data=FILE] [Setting=value ...] symbol=NAME from=TIME to=TIME [folder=DIR] [source=LAST|BidAsk|...] [schema=OHLC|Open|Close|EveryPriceInsideBar] [balance=N]   write the symbol's market-replay quote cache, print it and the emulator snapshot";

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
            string source = options.Remove("source", out string s) ? s : nameof(HistoryPlayerSourceType.LAST);
            string schema = options.Remove("schema", out string m) ? m : nameof(ModellingSchema.OHLC);
            double balance = options.Remove("balance", out string b) ? double.Parse(b, CultureInfo.InvariantCulture) : 100000;

            var connection = ConnectionCommands.CreateConnection(registry, args[0], options);
            var result = connection.Connect();
            Console.WriteLine($"{connection.Name}: {connection.State} {result.Message}");
            if (!result.Success)
                return 1;
            try
            {
                var item = new SymboltemMarketReplay { Symbol = Core.Instance.Symbols.FirstOrDefault(x => x.Connection == connection && x.Name == symbolName) ?? throw new ArgumentException($"No symbol named '{symbolName}'") };
                item.DomQuoteGenerationParameters.HistoryType = Enum.Parse<HistoryPlayerSourceType>(source);
                item.DomQuoteGenerationParameters.ModellingSchema = Enum.Parse<ModellingSchema>(schema);

                var snapshot = SnapshotUtils.PrepareSnapshot(new[] { item }, balance, 1);
                Console.WriteLine($"snapshot: symbols={string.Join(",", snapshot.SymbolMessages.Select(x => x.Name))} accounts={string.Join(",", snapshot.AccountMessages.Select(a => $"{a.AccountId}={a.Balance}"))}");

                MarketReplayUtils.CacheHistorySingleFile(new[] { item }, folder, from, to, CancellationToken.None, new Progress());
                using var stream = File.OpenRead(Path.Combine(folder, "quotes_cache.bin"));
                QuotesHolder quote;
                while ((quote = ProtoBuf.Serializer.DeserializeWithLengthPrefix<QuotesHolder>(stream, ProtoBuf.PrefixStyle.Base128)) != null)
                {
                    if (quote.Dom != null)
                        Console.WriteLine($"{quote.QuoteTime:o} book bid={quote.Dom.Bids.FirstOrDefault()?.Price} ask={quote.Dom.Asks.FirstOrDefault()?.Price}");
                    if (quote.Last != null)
                        Console.WriteLine($"{quote.QuoteTime:o} trade {quote.Last.Price} x {quote.Last.Size}");
                }
                return 0;
            }
            finally
            {
                connection.Disconnect();
            }
        }

        private sealed class Progress : IProgress<string>
        {
            public void Report(string value) => Console.WriteLine(value);
        }
    }
}
