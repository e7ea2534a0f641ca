/*
 * Copies one recorded depth-of-market history item into a single snapshot, keeping every bid and
 * ask level, stamped with the item's left time. Only the first item is read, and anything that is
 * not a depth item yields nothing.
 */
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromDom : QuotesHolderCreatorDomBase
{
    public QuotesHolderCreatorDomFromDom(MessageSymbol messageSymbol, bool useCustomDomSize, double customDomSize)
        : base(messageSymbol, useCustomDomSize, customDomSize)
    {
    }

    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        // Null or a non-depth item returns an empty sequence; an empty array throws on index 0.
        if (quoteGeneratorCacheItem[0] is not HistoryItemDom dom)
        {
            return Array.Empty<QuotesHolder>();
        }

        return
        [
            new QuotesHolder
            {
                // Levels keep their source order, and ToList builds new lists at call time. Each
                // size is copied as is and never passes through CorrectSize.
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = dom.TimeLeft,
                    Bids = dom.Bids.Select(CreateLevel).ToList(),
                    Asks = dom.Asks.Select(CreateLevel).ToList(),
                },
            },
        ];

        // Maps one source level, turning its Id into a string and keeping its price.
        static PriceLevelItem CreateLevel(HistoryItemLevel2 source)
        {
            return new PriceLevelItem
            {
                Id = source.Id.ToString(),
                Price = source.Price,
                Size = source.Size,
            };
        }
    }
}
