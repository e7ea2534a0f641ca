/*
 * Turns one historical bar into one one-level depth-of-market snapshot around the bar's open price
 * at the bar's left time. A non-bar first item yields nothing, and later items are ignored. The
 * bid is bidOffset ticks below the open and the ask askOffset ticks above it, using the symbol's
 * first tick-size entry. Both sides carry the full bar volume after CorrectSize.
 */
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarMidPointOpen : QuotesHolderCreatorDomBase
{
    private readonly int askOffset;

    private readonly int bidOffset;


    public QuotesHolderCreatorDomFromBarMidPointOpen(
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

        var customDomSize = CorrectSize(bar.Volume);

        return
        [
            new QuotesHolder
            {
                // With Open 10.00, tick size 0.10 and both offsets 2, the bid is 9.80 and the ask
                // 10.20; an empty tick list makes First throw.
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
