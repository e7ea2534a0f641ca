/*
 * Turns one historical bar into four one-level depth-of-market snapshots that replay the bar as
 * open, high, low and close, in that order. GenerateQuotesMsgs reads only the first history item
 * and returns an empty sequence when it is not a bar. Each snapshot puts one bid below and one ask
 * above its bar price, each a fixed number of ticks away as set in the constructor. All four share
 * one size, derived from a quarter of the bar volume and passed through the inherited CorrectSize.
 */
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

/// <summary>
/// Keeps only the two tick offsets; the symbol and the custom size settings go to the base
/// constructor and are reached here through messageSymbol and CorrectSize.
/// </summary>
internal sealed class QuotesHolderCreatorDomFromBarMarkOhlc : QuotesHolderCreatorDomBase
{
    /// <summary>
    /// Distance of the ask above each bar price, counted in ticks of the symbol's first tick-size
    /// entry rather than in price units; 0 puts the ask on the bar price itself.
    /// </summary>
    private readonly int askOffset;

    /// <summary>
    /// Distance of the bid below each bar price, in the same tick units as askOffset.
    /// </summary>
    private readonly int bidOffset;

    public QuotesHolderCreatorDomFromBarMarkOhlc(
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
    /// The array needs at least one element, because index 0 is read without a check and an empty
    /// array throws IndexOutOfRangeException; any items after the first are ignored.
    /// </summary>
    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        // Null or any item type other than a bar fails the pattern, so the caller gets an empty
        // sequence instead of an exception.
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar)
        {
            return Array.Empty<QuotesHolder>();
        }

        // The volume is split evenly over the four snapshots before CorrectSize adjusts it; a bar
        // volume of 200, for example, gives 50 per snapshot ahead of that correction.
        var customDomSize = CorrectSize(bar.Volume * 0.25d);

        // The snapshots are stamped TimeLeft plus 0, 1, 2 and 3 ticks, so they have distinct,
        // strictly rising times and keep the open, high, low, close order within one bar.
        return
        [
            new QuotesHolder
            {
                // Every price uses VariableTickList.First(), so only the first tick-size entry
                // counts, and an empty list makes First throw InvalidOperationException. With Open
                // 100.00, tick size 0.25, bidOffset 2 and askOffset 1, the bid is 99.50 and the
                // ask 100.25.
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bar.TimeLeft,
                    Bids =
                    [
                        new PriceLevelItem
                        {
                            // Each side has a single level, so the same Id "0" is reused on both
                            // sides and in every snapshot.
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
                            // The bid sits bidOffset ticks below the bar's low, so the quoted
                            // spread reaches outside the bar's range.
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
                            // The close snapshot comes last, so after a bar is replayed the book
                            // sits around the bar's close.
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
