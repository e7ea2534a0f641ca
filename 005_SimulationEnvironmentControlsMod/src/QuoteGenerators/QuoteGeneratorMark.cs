/*
 * Builds a mark-price replayer for one symbol from a single Mark aggregation of the requested
 * period. The creator is chosen once in the constructor, and the background cache task starts only
 * after both fields are set.
 */
namespace SimulationEnvironmentControls.Models.QuoteGenerators
{
    using System;

    using EmulatorBasedHelper;

    using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
    using SimulationEnvironmentControls.Models.QuotesHolderCreators.Mark;

    using TradingPlatform.BusinessLayer;

    /// <summary>
    /// Replays a symbol's mark prices: mark ticks one to one, or mark bars split by the modelling schema.
    /// </summary>
    internal sealed class QuoteGeneratorMark : QuoteGeneratorBase
    {
        public QuoteGeneratorMark(string uniqueId, Symbol symbol, QuoteGenerationParameters parameters, DateTime from, DateTime to)
            : base(symbol, parameters, from, to)
        {
            var messageSymbol = CreateMessageSymbol(uniqueId, symbol);
            this.aggregations = [CreateAggregation(parameters.Period, HistoryType.Mark)];
            // At TICK1 the schema is ignored. Otherwise any unlisted schema falls back to the
            // Close creator. Only EveryPriceInsideBar takes the direction and the tick size step,
            // and no bid or ask offsets are involved.
            this.domCreator = parameters.Period == Period.TICK1
                ? new QuotesHolderCreatorMarkFromTickMark(messageSymbol)
                : parameters.ModellingSchema switch
                {
                    ModellingSchema.Open => new QuotesHolderCreatorMarkFromBarMarkOpen(messageSymbol),
                    ModellingSchema.OHLC => new QuotesHolderCreatorMarkFromBarMarkOhlc(messageSymbol),
                    ModellingSchema.EveryPriceInsideBar => new QuotesHolderCreatorMarkFromBarMarkEveryPriceInside(messageSymbol, parameters.EveryPriceInsideBarDirection, parameters.TickSizeStep),
                    _ => new QuotesHolderCreatorMarkFromBarMarkClose(messageSymbol),
                };
            this.StartUpdateCacheBackgroundTask(this.cts.Token);
        }
    }
}
