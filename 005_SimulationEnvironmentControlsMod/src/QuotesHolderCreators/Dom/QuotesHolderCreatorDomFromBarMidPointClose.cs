/*
 * Turns one historical bar into a single one-level depth-of-market snapshot around the bar's close
 * price. Only the first history item is read, and anything that is not a bar gives an empty
 * result. The bid sits bidOffset ticks below the close and the ask askOffset ticks above it, and
 * each side gets the full bar volume after CorrectSize.
 */
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarMidPointClose : QuotesHolderCreatorDomBase
{
    private readonly int askOffset;

    private readonly int bidOffset;


    public QuotesHolderCreatorDomFromBarMidPointClose(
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
                // The close price is paired with TimeLeft, not a later time. With Close 50.10,
                // tick size 0.01 and both offsets 1, the bid is 50.09 and the ask 50.11.
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bar.TimeLeft,
                    Bids =
                    [
                        new PriceLevelItem
                        {
                            Id = "0",
                            Price = bar.Close - bidOffset * messageSymbol.VariableTickList.First().TickSize,
                            Size = customDomSize,
                        },
                    ],
                    Asks =
                    [
                        new PriceLevelItem
                        {
                            Id = "0",
                            Price = bar.Close + askOffset * messageSymbol.VariableTickList.First().TickSize,
                            Size = customDomSize,
                        },
                    ],
                },
            },
        ];
    }
}
