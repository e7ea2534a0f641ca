/*
 * Writes a replay quote cache for a time range as one binary file. Each symbol gets a DOM quote
 * generator, plus a last-quote and a mark-quote generator when those are enabled. The code then
 * repeatedly takes the active generator whose next quote is earliest and appends that quote to
 * quotes_cache.bin under basePath. Before each pick, generators that need a cache refresh are
 * updated, and the loop blocks on a shared CountdownEvent for those that must be waited on. It
 * stops when every generator is finished or on cancellation, and then closes the file and disposes
 * the generators.
 */
using EmulatorBasedHelper;
using System.Threading;
using TradingPlatform.BusinessLayer;
using System.Collections.Concurrent;
using SimulationEnvironmentControls.Models.QuoteGenerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SimulationEnvironmentControls.Models
{
    /// <summary>
    /// Support functions for quotes generation and creation
    /// </summary>
    public static class MarketReplayUtils
    {
        /// <summary>
        /// Save generated data to file
        /// </summary>
        public static void CacheHistorySingleFile(IEnumerable<SymboltemMarketReplay> symbolItems, string basePath, DateTime from, DateTime to, CancellationToken token, IProgress<string> progress)
        {
            try
            {
                // The literal 0 is formatted as a percentage, so the first report reads "0.00%".
                progress?.Report($"Create quotes for replay... {0:P2}");

                var quoteGenerators = new List<QuoteGeneratorBase>();
                foreach (var symbolItem in symbolItems)
                {
                    // Only the two listed modes create a last-quote generator; any other value
                    // adds none. Under general settings it is built from the symbol's DOM
                    // parameters.
                    switch (symbolItem.LastQuoteGenerationParameters.EnableGeneration)
                    {
                        case QuoteGenerationParametersGenerationType.UsingGeneralSettings:
                            quoteGenerators.Add(new QuoteGeneratorLast(symbolItem.UniqueId, symbolItem.Symbol, new QuoteGenerationParameters(symbolItem.DomQuoteGenerationParameters), from, to));
                            break;
                        case QuoteGenerationParametersGenerationType.Custom:
                            quoteGenerators.Add(new QuoteGeneratorLast(symbolItem.UniqueId, symbolItem.Symbol, new QuoteGenerationParameters(symbolItem.LastQuoteGenerationParameters), from, to));
                            break;
                    }
                    switch (symbolItem.MarkQuoteGenerationParameters.EnableGeneration)
                    {
                        case QuoteGenerationParametersGenerationType.UsingGeneralSettings:
                            quoteGenerators.Add(new QuoteGeneratorMark(symbolItem.UniqueId, symbolItem.Symbol, new QuoteGenerationParameters(symbolItem.DomQuoteGenerationParameters), from, to));
                            break;
                        case QuoteGenerationParametersGenerationType.Custom:
                            quoteGenerators.Add(new QuoteGeneratorMark(symbolItem.UniqueId, symbolItem.Symbol, new QuoteGenerationParameters(symbolItem.MarkQuoteGenerationParameters), from, to));
                            break;
                    }
                    // Unlike last and mark quotes, a DOM generator is added for every symbol
                    // unconditionally.
                    quoteGenerators.Add(new QuoteGeneratorDom(symbolItem.UniqueId, symbolItem.Symbol, new QuoteGenerationParametersDom(symbolItem.DomQuoteGenerationParameters), from, to));
                }

                if (!Directory.Exists(basePath))
                {
                    Directory.CreateDirectory(basePath);
                }
                // FileMode.Create replaces any existing cache file, so an interrupted run leaves
                // only the partial new data.
                var fileStream = new FileStream(Path.Combine(basePath, "quotes_cache.bin"), FileMode.Create, FileAccess.Write);

                var currentCount = 0;
                var currentPercent = 0f;
                try
                {
                    while (true)
                    {
                        if (token.IsCancellationRequested)
                        {
                            // Returning here still runs the finally block, so the partially
                            // written file is flushed and closed.
                            return;
                        }

                        // find generator with lower time
                        var activeGenerators = quoteGenerators.Where(q => !q.Finished).ToArray();
                        if (!activeGenerators.Any())
                        {
                            // With no active generators left, progress is reported as complete
                            // ("100.00%") along with the final count.
                            progress?.Report($"Create quotes for replay... {1:P2}, {currentCount:N0} items created");
                            return;
                        }

                        // first try refresh all not built caches
                        var caches = activeGenerators.Where(q => q.NeedUpdateCache).ToArray();
                        if (caches.Any())
                        {
                            var waitBuild = caches.Where(q => q.NeedWaitCache).ToArray();
                            foreach (var generatorBase in caches.Except(waitBuild))
                            {
                                // These generators get no countdown, so the loop does not wait for
                                // them.
                                generatorBase.UpdateCache(null);
                            }

                            // wait until caches that must be built are ready
                            if (waitBuild.Any())
                            {
                                // The count equals the number of generators waited for, so Wait
                                // returns only after all of them have signalled.
                                using (var countdown = new CountdownEvent(waitBuild.Length))
                                {
                                    foreach (var generatorBase in waitBuild)
                                    {
                                        generatorBase.UpdateCache(countdown);
                                    }
                                    // If the token is cancelled while waiting, Wait throws
                                    // OperationCanceledException. The outer catch logs it, and the
                                    // finally block still closes the file.
                                    countdown.Wait(token);
                                }
                            }
                        }

                        if (token.IsCancellationRequested)
                        {
                            return;
                        }

                        // then search generator that generate quote
                        var minTime = DateTime.MaxValue;
                        QuoteGeneratorBase quoteGenerator = null;
                        foreach (var generator in activeGenerators)
                        {
                            // The strict comparison gives ties to the earlier generator in list
                            // order. At equal times, a symbol's last quote precedes its mark
                            // quote, which precedes its DOM quote, and earlier symbols come first.
                            if (minTime > generator.NextTime)
                            {
                                quoteGenerator = generator;
                                minTime = generator.NextTime;
                            }
                        }

                        // A wait can end with no quote at all, when the last history of the
                        // generators waited for gave none; the next pass sees them finished.
                        if (quoteGenerator == null)
                        {
                            continue;
                        }

                        if (token.IsCancellationRequested)
                        {
                            return;
                        }

                        // and generate quote and store to filestream
                        var quote = quoteGenerator.GenerateDom();
                        // The Base128 length prefix lets a reader pull quotes back one by one from
                        // a single stream.
                        ProtoBuf.Serializer.SerializeWithLengthPrefix(fileStream, quote, ProtoBuf.PrefixStyle.Base128);

                        currentCount++;
                        // This is the fraction of the range covered so far. For a 10:00–11:00
                        // range and a quote at 10:30, it is 0.5, reported as "50.00%".
                        var percent = (((quote.QuoteTime - from).Ticks * 1f) / (to - from).Ticks);
                        // A report is sent only when progress has grown by at least 0.0001 (0.01
                        // percentage point), which limits the number of reports on dense data.
                        if ((percent - currentPercent) >= 1e-4)
                        {
                            currentPercent = percent;
                            progress?.Report($"Create quotes for replay... {percent:P2}, {currentCount:N0} items created");
                        }
                    }
                }
                finally
                {
                    // This runs on both normal completion and cancellation.
                    fileStream.Flush();
                    fileStream.Close();
                    fileStream.Dispose();

                    foreach (var generator in quoteGenerators)
                    {
                        generator.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are only logged and the method returns normally, so the caller cannot
                // tell a failed cache from a finished one.
                Core.Instance.Loggers.Log(e, null, LoggingLevel.Error, null);
            }
        }
    }
}
