/*
 * Runs one history processor over a CSV file and prints what it produces. The command registers
 * every module offer of kind "history processor" and takes the aggregation that the named
 * processor's static GetInfo returns. It sets that aggregation's properties from the Setting=value
 * arguments and asks the platform for a processor that matches it. The CSV rows become Last ticks
 * or level-2 quotes. All rows but the last N go to AggregateHistory in one HistoryHolder, and the
 * printed result is its return value. The last N rows then go to ProcessQuote one at a time, and
 * the NewHistoryItem and HistoryItemUpdated handlers print as those events fire.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TradingPlatform.BusinessLayer;

namespace PlatformHost
{
    /// <summary>
    /// The platform's part for history: registers the modules' history processors, creates the one
    /// registered for the aggregation that a processor offers (its GetInfo, with the settings given),
    /// hands it the source history read from a CSV file, feeds it the last rows as live quotes and
    /// prints what it returns and raises.
    /// </summary>
    public static class HistoryCommands
    {
        public const string Usage = "history <processor> <file.csv> [live=N] [Setting=value ...]   aggregate the file's ticks or level-2 changes (the last N as live quotes), print the items";

        public static int Run(ModuleRegistry registry, string[] args) => Run(registry, args, Console.Out);

        /// <summary>
        /// Only result lines go to output; the usage text goes to Console.Error. Run returns 2 when
        /// the processor name or the file is missing, and 0 otherwise. Bad input throws.
        /// </summary>
        public static int Run(ModuleRegistry registry, string[] args, TextWriter output)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: PlatformHost " + Usage);
                return 2;
            }
            // Registration must come before CreateHistoryProcessor, or the platform has no
            // processor type to match the aggregation against.
            foreach (var offer in registry.Offers.Where(o => o.Kind == "history processor"))
                Core.Instance.HistoryAggregations.Register(offer.Type);

            var options = PresentationCommands.ParseKeyValues(args.Skip(2));
            // "live" is taken out of the options so the loop below does not treat it as a property
            // of the aggregation. For example, live=3 on 10 rows stores 7 rows and sends the last
            // 3 as quotes.
            int live = options.Remove("live", out string n) ? int.Parse(n, CultureInfo.InvariantCulture) : 0;
            var processorType = registry.Find("history processor", args[0]);
            // GetInfo must be public, static and parameterless. If it is not, GetMethod returns
            // null and the Invoke call throws.
            var aggregation = (HistoryAggregation)processorType.GetMethod("GetInfo", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes).Invoke(null, null);
            foreach (var (key, value) in options)
            {
                // GetProperty matches names case-sensitively on the aggregation's runtime type, so
                // each key must be spelled exactly as that type's public property.
                var property = aggregation.GetType().GetProperty(key) ?? throw new ArgumentException($"{aggregation.Name} has no setting '{key}'");
                property.SetValue(aggregation, ParseValue(property.PropertyType, value));
            }

            // The command drops blank lines and lines whose first character is '#'. A '#' after
            // leading spaces does not count, so such a line is kept. Each kept line is split on
            // commas, and every cell is trimmed.
            var rows = File.ReadLines(args[1]).Where(l => l.Trim().Length > 0 && !l.StartsWith('#')).Select(l => l.Split(',').Select(c => c.Trim()).ToArray()).ToList();
            // A single bid or ask in the second column makes the whole file level-2, and every row
            // then goes through ToLevel2. Every row needs at least two cells, or this check
            // throws.
            bool level2 = rows.Any(r => r[1] is "bid" or "ask");
            // The source describes the items held, not the output: level-2 changes or Last ticks.
            var source = new HistoryRequestParameters { Aggregation = level2 ? new HistoryAggregationLevel2() : new HistoryAggregationTick(HistoryType.Last) };
            if (rows.Count > 0)
            {
                // The range runs from the first row's time to the last row's time, so the rows are
                // expected in time order.
                source.FromTime = ParseTime(rows[0][0]);
                source.ToTime = ParseTime(rows[^1][0]);
            }

            // The request keeps the source's settings except for Aggregation, which becomes the
            // processor's.
            var request = new HistoryRequestParameters(source) { Aggregation = aggregation };
            // A null from CreateHistoryProcessor means no registered processor accepts this
            // aggregation. The using disposes the processor when Run returns.
            using var processor = Core.Instance.HistoryAggregations.CreateHistoryProcessor(request) ?? throw new ArgumentException($"No history processor is registered for {aggregation.Name}");
            // The handlers are attached before any data is fed, so items raised while quotes are
            // processed are printed too.
            processor.NewHistoryItem += (_, e) => output.WriteLine("new:     " + Describe(e.HistoryItem));
            processor.HistoryItemUpdated += (_, e) => output.WriteLine("updated: " + Describe(e.HistoryItem));

            // Math.Max keeps the stored count from going negative. For example, 5 rows with live=8
            // give stored 0, so all 5 rows are fed live.
            int stored = Math.Max(0, rows.Count - live);
            // Ticks pass through ToLast and then ToItem, so stored rows and live rows read the
            // same columns.
            var history = rows.Take(stored).Select(r => level2 ? (IHistoryItem)new HistoryItemLevel2(ToLevel2(r)) : ToItem(ToLast(r))).ToList();
            output.WriteLine($"{aggregation.Name} over {history.Count} {source.Aggregation.Name} items:");
            foreach (var item in processor.AggregateHistory(new HistoryHolder(source, history)))
                output.WriteLine("item:    " + Describe(item));
            // The live rows follow the stored ones, in file order.
            foreach (var row in rows.Skip(stored))
                processor.ProcessQuote(level2 ? ToLevel2(row) : ToLast(row));
            return 0;
        }

        /// <summary>
        /// A Period is looked up by the name of its public static field. TimeSpan uses the
        /// invariant format, enums match case-insensitively, and anything else goes through
        /// Convert.ChangeType.
        /// </summary>
        private static object ParseValue(Type type, string value)
        {
            if (type == typeof(Period))
                return typeof(Period).GetField(value, BindingFlags.Public | BindingFlags.Static)?.GetValue(null) ?? throw new ArgumentException($"No period '{value}'");
            if (type == typeof(TimeSpan))
                return TimeSpan.Parse(value, CultureInfo.InvariantCulture);
            return type.IsEnum ? Enum.Parse(type, value, true) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A time without an offset is taken as UTC. A time with an offset is converted to UTC.
        /// </summary>
        private static DateTime ParseTime(string value) => DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

        private static double Number(string value) => double.Parse(value, CultureInfo.InvariantCulture);

        /// <summary>time,last,price,size[,buy|sell]</summary>
        private static Last ToLast(string[] row) => new Last(null, Number(row[2]), Number(row[3]), ParseTime(row[0]))
        {
            AggressorFlag = row.Length > 4 ? Enum.Parse<AggressorFlag>(row[4], true) : AggressorFlag.NotSet,
        };

        /// <summary>
        /// TicksLeft holds the Last's time as DateTime ticks.
        /// </summary>
        private static HistoryItemLast ToItem(Last last) => new HistoryItemLast { TicksLeft = last.Time.Ticks, Price = last.Price, Volume = last.Size, AggressorFlag = last.AggressorFlag };

        /// <summary>time,bid|ask,id,price,size[,closed]</summary>
        private static Level2Quote ToLevel2(string[] row) => new Level2Quote(Enum.Parse<QuotePriceType>(row[1], true), null, row[2], Number(row[3]), Number(row[4]), ParseTime(row[0]))
        {
            Closed = row.Length > 5 && row[5] == "closed",
        };

        /// <summary>
        /// Each level prints as price x size with no spaces, for example 101.5x3, and levels are
        /// separated by spaces.
        /// </summary>
        private static string Levels(IEnumerable<HistoryItemLevel2> levels) => string.Join(" ", levels.Select(l => $"{l.Price.ToString(CultureInfo.InvariantCulture)}x{l.Size.ToString(CultureInfo.InvariantCulture)}"));

        /// <summary>
        /// Every line starts with the item's left time to the millisecond. Types not listed here
        /// fall back to ToString.
        /// </summary>
        private static string Describe(IHistoryItem item) => $"{item.TimeLeft:yyyy-MM-dd HH:mm:ss.fff} " + item switch
        {
            HistoryItemBar bar => FormattableString.Invariant($"O={bar.Open} H={bar.High} L={bar.Low} C={bar.Close} V={bar.Volume} ticks={bar.Ticks}"),
            HistoryItemLast last => FormattableString.Invariant($"{last.Price} x {last.Volume} {last.AggressorFlag}"),
            HistoryItemDom dom => $"bids: {Levels(dom.Bids)} | asks: {Levels(dom.Asks)}",
            HistoryItemLevel2 level => FormattableString.Invariant($"{level.PriceType} {level.Id} {level.Price} x {level.Size}{(level.Closed ? " closed" : "")}"),
            TradingPlatform.BusinessLayer.Abstractions.IVwapHistoryItem vwap => FormattableString.Invariant($"VWAP={vwap.Value} range={vwap.RangeIndex} std={vwap.STDCoefficient} {vwap.Direction}"),
            _ => item.ToString(),
        };
    }
}
