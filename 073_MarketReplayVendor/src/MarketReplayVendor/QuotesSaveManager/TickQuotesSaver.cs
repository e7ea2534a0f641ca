using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.History.Storage;

namespace MarketReplayVendor.QuotesSaveManager;
sealed class TickQuotesSaver : QuotesSaver<Quote>
{
    public TickQuotesSaver(string symbolName, HistoryStorage storage) : base(symbolName, storage)
    {
    }

    protected override IHistoryItem ToHistoryItem(Quote quote)
    {
        return new HistoryItemTick()
        {
            TicksLeft = quote.Time.Ticks,
            Bid = quote.Bid,
            Ask = quote.Ask,
            BidSize = quote.BidSize,
            AskSize = quote.AskSize,
        };
    }

    protected override HistoryDescription CreateDescription()
    {
        // The three savers differ only in this history type and the item mapping.
        return new HistoryDescription(symbol, new HistoryAggregationTick(HistoryType.BidAsk));
    }
}
