/*
 * Builds an order-book replayer for one symbol by choosing, once in the constructor, which history
 * requests to make (the aggregations) and which creator turns the loaded history into order-book
 * snapshots. The choice runs in order: normalise the modelling schema, resolve the history source,
 * then branch on stored order-book history, the one-tick period, or bars for each source. Every
 * creator receives the message symbol and the level-size settings. Bar creators for a single-sided
 * source take the offset of the opposite side. The background cache task starts only after both
 * fields are assigned.
 */
namespace SimulationEnvironmentControls.Models.QuoteGenerators
{
    using System;

    using EmulatorBasedHelper;

    using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
    using SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Replays a symbol's order book, built from the history source, period and modelling schema of
    /// the order book settings.
    /// </summary>
    internal sealed class QuoteGeneratorDom : QuoteGeneratorBase
    {
        public QuoteGeneratorDom(string uniqueId, Symbol symbol, QuoteGenerationParametersDom p, DateTime from, DateTime to)
            : base(symbol, p, from, to)
        {
            var s = CreateMessageSymbol(uniqueId, symbol);
            // custom is true only for DomLevelSizeType.Custom; the custom size is passed along on
            // every path, whatever custom is.
            var custom = p.DomLevelSizeType == DomLevelSizeType.Custom;
            var size = p.CustomDomLevelSize;
            // Any schema other than Open, OHLC or EveryPriceInsideBar becomes Close, so the bar
            // switches below need only four cases. For example, an unlisted schema value yields
            // the Close creators.
            var schema = p.ModellingSchema switch
            {
                ModellingSchema.Open or ModellingSchema.OHLC or ModellingSchema.EveryPriceInsideBar => p.ModellingSchema,
                _ => ModellingSchema.Close,
            };
            // The older source types take the symbol's own kind of history.
            var source = p.HistoryType switch
            {
                HistoryPlayerSourceType.HISTORY or HistoryPlayerSourceType.LAST or HistoryPlayerSourceType.BID or HistoryPlayerSourceType.ASK
                    or HistoryPlayerSourceType.MARK or HistoryPlayerSourceType.MIDPOINT or HistoryPlayerSourceType.BidAsk => p.HistoryType,
                _ => symbol.HistoryType switch
                {
                    HistoryType.Last => HistoryPlayerSourceType.LAST,
                    HistoryType.Bid => HistoryPlayerSourceType.BID,
                    HistoryType.Ask => HistoryPlayerSourceType.ASK,
                    HistoryType.Mark => HistoryPlayerSourceType.MARK,
                    _ => HistoryPlayerSourceType.BidAsk,
                },
            };

            // After resolution, source is always one of the seven listed values. A source outside
            // that list falls back to the symbol's own history type, and symbol types other than
            // Last, Bid, Ask and Mark give BidAsk. For example, an unlisted source on a symbol
            // whose history type is Bid resolves to BID.
            if (source == HistoryPlayerSourceType.HISTORY)
            {
                // Stored order-book history uses a single level-2 aggregation whatever the period.
                // The schema, offsets, direction and step are not used on this path.
                this.aggregations = [new HistoryAggregationLevel2()];
                this.domCreator = new QuotesHolderCreatorDomFromDom(s, custom, size);
            }
            else if (p.Period == Period.TICK1)
            {
                // Bid, ask and mid point ticks all come as bid/ask ticks.
                var historyType = source switch
                {
                    HistoryPlayerSourceType.LAST => HistoryType.Last,
                    HistoryPlayerSourceType.MARK => HistoryType.Mark,
                    _ => HistoryType.BidAsk,
                };
                // At the one-tick period the schema is ignored, and a single tick aggregation is
                // requested. BID, ASK, MIDPOINT and BidAsk all end up as BidAsk ticks.
                this.aggregations = [new HistoryAggregationTick(historyType)];
                // The Last and Mark tick creators take both offsets. The bid/ask tick creator
                // takes none.
                this.domCreator = historyType switch
                {
                    HistoryType.Last => new QuotesHolderCreatorDomFromTickLast(s, custom, size, p.AskOffset, p.BidOffset),
                    HistoryType.Mark => new QuotesHolderCreatorDomFromTickMark(s, custom, size, p.AskOffset, p.BidOffset),
                    _ => new QuotesHolderCreatorDomFromTickBidAsk(s, custom, size),
                };
            }
            else
            {
                // The tuple only shortens the creator calls below: dir and step reach only the
                // EveryPriceInsideBar creators, and ask and bid only the creators that take
                // offsets.
                var (dir, step, ask, bid) = (p.EveryPriceInsideBarDirection, p.TickSizeStep, p.AskOffset, p.BidOffset);
                switch (source)
                {
                    // BidAsk asks for two time aggregations of the same period, one per side, and
                    // its creators take no offsets.
                    case HistoryPlayerSourceType.BidAsk:
                        // The bid bar comes first and the ask bar second in each synchronised set.
                        this.aggregations = [new HistoryAggregationTime(p.Period, HistoryType.Bid), new HistoryAggregationTime(p.Period, HistoryType.Ask)];
                        this.domCreator = schema switch
                        {
                            ModellingSchema.Open => new QuotesHolderCreatorDomFromBarBidAskOpen(s, custom, size),
                            ModellingSchema.OHLC => new QuotesHolderCreatorDomFromBarBidAskOhlc(s, custom, size),
                            ModellingSchema.EveryPriceInsideBar => new QuotesHolderCreatorDomFromBarBidAskEveryPriceInside(s, custom, size, dir, step),
                            _ => new QuotesHolderCreatorDomFromBarBidAskClose(s, custom, size),
                        };
                        break;
                    // A bid source passes only the ask offset to its creators.
                    case HistoryPlayerSourceType.BID:
                        this.aggregations = [new HistoryAggregationTime(p.Period, HistoryType.Bid)];
                        this.domCreator = schema switch
                        {
                            ModellingSchema.Open => new QuotesHolderCreatorDomFromBarBidOpen(s, custom, size, ask),
                            ModellingSchema.OHLC => new QuotesHolderCreatorDomFromBarBidOhlc(s, custom, size, ask),
                            ModellingSchema.EveryPriceInsideBar => new QuotesHolderCreatorDomFromBarBidEveryPriceInside(s, custom, size, ask, dir, step),
                            _ => new QuotesHolderCreatorDomFromBarBidClose(s, custom, size, ask),
                        };
                        break;
                    // An ask source passes only the bid offset to its creators.
                    case HistoryPlayerSourceType.ASK:
                        this.aggregations = [new HistoryAggregationTime(p.Period, HistoryType.Ask)];
                        this.domCreator = schema switch
                        {
                            ModellingSchema.Open => new QuotesHolderCreatorDomFromBarAskOpen(s, custom, size, bid),
                            ModellingSchema.OHLC => new QuotesHolderCreatorDomFromBarAskOhlc(s, custom, size, bid),
                            ModellingSchema.EveryPriceInsideBar => new QuotesHolderCreatorDomFromBarAskEveryPriceInside(s, custom, size, bid, dir, step),
                            _ => new QuotesHolderCreatorDomFromBarAskClose(s, custom, size, bid),
                        };
                        break;
                    // Mark and MidPoint sources each take one aggregation of their own type and
                    // pass both offsets.
                    case HistoryPlayerSourceType.MARK:
                        this.aggregations = [new HistoryAggregationTime(p.Period, HistoryType.Mark)];
                        this.domCreator = schema switch
                        {
                            ModellingSchema.Open => new QuotesHolderCreatorDomFromBarMarkOpen(s, custom, size, ask, bid),
                            ModellingSchema.OHLC => new QuotesHolderCreatorDomFromBarMarkOhlc(s, custom, size, ask, bid),
                            ModellingSchema.EveryPriceInsideBar => new QuotesHolderCreatorDomFromBarMarkEveryPriceInside(s, custom, size, ask, bid, dir, step),
                            _ => new QuotesHolderCreatorDomFromBarMarkClose(s, custom, size, ask, bid),
                        };
                        break;
                    case HistoryPlayerSourceType.MIDPOINT:
                        this.aggregations = [new HistoryAggregationTime(p.Period, HistoryType.MidPoint)];
                        this.domCreator = schema switch
                        {
                            ModellingSchema.Open => new QuotesHolderCreatorDomFromBarMidPointOpen(s, custom, size, ask, bid),
                            ModellingSchema.OHLC => new QuotesHolderCreatorDomFromBarMidPointOhlc(s, custom, size, ask, bid),
                            ModellingSchema.EveryPriceInsideBar => new QuotesHolderCreatorDomFromBarMidPointEveryPriceInside(s, custom, size, ask, bid, dir, step),
                            _ => new QuotesHolderCreatorDomFromBarMidPointClose(s, custom, size, ask, bid),
                        };
                        break;
                    // HISTORY is handled above and the other six values have their own cases, so
                    // only LAST reaches this default.
                    default:
                        this.aggregations = [new HistoryAggregationTime(p.Period, HistoryType.Last)];
                        this.domCreator = schema switch
                        {
                            ModellingSchema.Open => new QuotesHolderCreatorDomFromBarLastOpen(s, custom, size, ask, bid),
                            ModellingSchema.OHLC => new QuotesHolderCreatorDomFromBarLastOhlc(s, custom, size, ask, bid),
                            ModellingSchema.EveryPriceInsideBar => new QuotesHolderCreatorDomFromBarLastEveryPriceInside(s, custom, size, ask, bid, dir, step),
                            _ => new QuotesHolderCreatorDomFromBarLastClose(s, custom, size, ask, bid),
                        };
                        break;
                }
            }

            // This runs after every branch has assigned aggregations and domCreator, so both are
            // set when the task starts. The cancellation token comes from this.cts.
            this.StartUpdateCacheBackgroundTask(this.cts.Token);
        }
    }
}
