/*
 * Builds a trade replayer for one symbol from a single Last aggregation of the requested period.
 * The creator is chosen once in the constructor, and the background cache task starts only after
 * both fields are set.
 */
namespace SimulationEnvironmentControls.Models.QuoteGenerators
{
    using System;

    using EmulatorBasedHelper;

    using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
    using SimulationEnvironmentControls.Models.QuotesHolderCreators.Last;

    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Replays a symbol's trades: tick trades one to one, or trade bars split by the modelling schema.
    /// </summary>
    internal sealed class QuoteGeneratorLast : QuoteGeneratorBase
    {
        public QuoteGeneratorLast(string uniqueId, Symbol symbol, QuoteGenerationParameters parameters, DateTime from, DateTime to)
            : base(symbol, parameters, from, to)
        {
            var messageSymbol = CreateMessageSymbol(uniqueId, symbol);
            this.aggregations = [CreateAggregation(parameters.Period, HistoryType.Last)];
            // At TICK1 the schema is ignored. Otherwise any unlisted schema falls back to the
            // Close creator. Only EveryPriceInsideBar takes the direction and the tick size step,
            // and unlike the order-book generator no offsets are passed.
            this.domCreator = parameters.Period == Period.TICK1
                ? new QuotesHolderCreatorLastFromTickLast(messageSymbol)
                : parameters.ModellingSchema switch
                {
                    ModellingSchema.Open => new QuotesHolderCreatorLastFromBarLastOpen(messageSymbol),
                    ModellingSchema.OHLC => new QuotesHolderCreatorLastFromBarLastOhlc(messageSymbol),
                    ModellingSchema.EveryPriceInsideBar => new QuotesHolderCreatorLastFromBarLastEveryPriceInside(messageSymbol, parameters.EveryPriceInsideBarDirection, parameters.TickSizeStep),
                    _ => new QuotesHolderCreatorLastFromBarLastClose(messageSymbol),
                };
            this.StartUpdateCacheBackgroundTask(this.cts.Token);
        }
    }
}
