/*
 * Saves mark quotes for one symbol as tick history of the Mark type; each item keeps time, price
 * and size, with no aggressor flag.
 */
using TradingPlatform.BusinessLayer.History.Storage;
using TradingPlatform.BusinessLayer;

namespace MarketReplayVendor.QuotesSaveManager;
sealed class MarkQuotesSaver : QuotesSaver<Mark>
{
    public MarkQuotesSaver(string symbolName, HistoryStorage storage) : base(symbolName, storage)
    {
    }

    protected override IHistoryItem ToHistoryItem(Mark quote)
    {
        return new HistoryItemMark()
        {
            TicksLeft = quote.Time.Ticks,
            Price = quote.Price,
            Volume = quote.Size,
        };
    }

    protected override HistoryDescription CreateDescription()
    {
        return new HistoryDescription(symbol, new HistoryAggregationTick(HistoryType.Mark));
    }
}
