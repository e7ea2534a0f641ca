/*
 * Turns one historical bar into a single one-level depth-of-market snapshot around the bar's open
 * price, stamped with the bar's left time. Only the first history item is read, and anything that
 * is not a bar gives an empty result. The bid sits bidOffset ticks below the open and the ask
 * askOffset ticks above it, both using the symbol's first tick-size entry.
 */
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarMarkOpen : QuotesHolderCreatorDomBase
{
    private readonly int askOffset;

    private readonly int bidOffset;


    public QuotesHolderCreatorDomFromBarMarkOpen(
        MessageSymbol messageSymbol,
        bool useCustomDomSize,
        double customDomSize,
        int askOffset,
        int bidOffset)
        : base(messageSymbol, useCustomDomSize, customDomSize)
    {
        this.askOffset = askOffset;
        this.bidOffset = bidOffset;
    }

    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        // Index 0 is read without a check, so an empty array throws; null or a non-bar item
        // returns an empty sequence.
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar)
        {
            return Array.Empty<QuotesHolder>();
        }

        // The whole bar volume goes to the one snapshot, with no division, before CorrectSize
        // adjusts it.
        var customDomSize = CorrectSize(bar.Volume);

        return
        [
            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bar.TimeLeft,
                    Bids =
                    [
                        new PriceLevelItem
                        {
                            Id = "0",
                            Price = bar.Open - bidOffset * messageSymbol.VariableTickList.First().TickSize,
                            Size = customDomSize,
                        },
                    ],
                    Asks =
                    [
                        new PriceLevelItem
                        {
                            Id = "0",
                            Price = bar.Open + askOffset * messageSymbol.VariableTickList.First().TickSize,
                            Size = customDomSize,
                        },
                    ],
                },
            },
        ];
    }
}
