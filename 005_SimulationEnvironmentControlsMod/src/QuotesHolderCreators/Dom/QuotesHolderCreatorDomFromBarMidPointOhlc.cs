/*
 * Turns one historical bar into four one-level depth-of-market snapshots for the open, high, low
 * and close, emitted in that order. Only the first history item is used, and a non-bar item gives
 * an empty sequence. Each snapshot places a bid bidOffset ticks under its price and an ask
 * askOffset ticks over it, measured with the symbol's first tick-size entry. One size, a quarter
 * of the bar volume passed through the inherited CorrectSize, is shared by all four.
 */
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

/// <summary>
/// Holds only the two tick offsets; the symbol and the size settings are passed on to the base
/// constructor.
/// </summary>
internal sealed class QuotesHolderCreatorDomFromBarMidPointOhlc : QuotesHolderCreatorDomBase
{
    /// <summary>
    /// Ticks added above each bar price to form the ask; 0 quotes the ask at the bar price.
    /// </summary>
    private readonly int askOffset;

    /// <summary>
    /// Ticks subtracted from each bar price to form the bid, in the same units as askOffset.
    /// </summary>
    private readonly int bidOffset;


    public QuotesHolderCreatorDomFromBarMidPointOhlc(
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

    /// <summary>
    /// Reads index 0 without a check, so an empty array throws IndexOutOfRangeException; later
    /// items are never looked at.
    /// </summary>
    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        // Null or a non-bar item fails the pattern and returns an empty sequence rather than
        // throwing.
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar)
        {
            return Array.Empty<QuotesHolder>();
        }

        // A quarter of the volume goes to each of the four snapshots; a volume of 80 gives 20 each
        // before CorrectSize.
        var customDomSize = CorrectSize(bar.Volume * 0.25d);

        // Times are TimeLeft plus 0, 1, 2 and 3 ticks, so the four snapshots keep a strict,
        // distinct order inside the bar.
        return
        [
            new QuotesHolder
            {
                // VariableTickList.First() is called for every price, so an empty list throws
                // InvalidOperationException. With High 20.00, tick size 0.05, bidOffset 1 and
                // askOffset 3, the high snapshot quotes 19.95 and 20.15.
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bar.TimeLeft,
                    Bids =
                    [
                        new PriceLevelItem
                        {
                            // A single level per side, so Id "0" is repeated on both sides and in
                            // every snapshot.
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
            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bar.TimeLeft.AddTicks(1),
                    Bids =
                    [
                        new PriceLevelItem
                        {
                            Id = "0",
                            Price = bar.High - bidOffset * messageSymbol.VariableTickList.First().TickSize,
                            Size = customDomSize,
                        },
                    ],
                    Asks =
                    [
                        new PriceLevelItem
                        {
                            Id = "0",
                            Price = bar.High + askOffset * messageSymbol.VariableTickList.First().TickSize,
                            Size = customDomSize,
                        },
                    ],
                },
            },
            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bar.TimeLeft.AddTicks(2),
                    Bids =
                    [
                        new PriceLevelItem
                        {
                            // The bid goes below the bar's low, so the quoted spread extends
                            // beyond the bar's range.
                            Id = "0",
                            Price = bar.Low - bidOffset * messageSymbol.VariableTickList.First().TickSize,
                            Size = customDomSize,
                        },
                    ],
                    Asks =
                    [
                        new PriceLevelItem
                        {
                            Id = "0",
                            Price = bar.Low + askOffset * messageSymbol.VariableTickList.First().TickSize,
                            Size = customDomSize,
                        },
                    ],
                },
            },
            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bar.TimeLeft.AddTicks(3),
                    Bids =
                    [
                        new PriceLevelItem
                        {
                            // Emitted last, so the book left after this bar centres on its close.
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
