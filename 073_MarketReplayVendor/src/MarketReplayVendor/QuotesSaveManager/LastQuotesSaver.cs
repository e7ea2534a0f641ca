/*
 * Saves last-trade quotes for one symbol as tick history of the Last type, copying time, price,
 * size and aggressor flag into each stored item.
 */
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.History.Storage;

namespace MarketReplayVendor.QuotesSaveManager;
sealed class LastQuotesSaver : QuotesSaver<Last>
{
    public LastQuotesSaver(string symbolName, HistoryStorage storage) : base(symbolName, storage)
    {
    }

    protected override IHistoryItem ToHistoryItem(Last quote)
    {
        return new HistoryItemLast()
        {
            TicksLeft = quote.Time.Ticks,
            Price = quote.Price,
            Volume = quote.Size,
            AggressorFlag = quote.AggressorFlag,
        };
    }

    protected override HistoryDescription CreateDescription()
    {
        return new HistoryDescription(symbol, new HistoryAggregationTick(HistoryType.Last));
    }
}
