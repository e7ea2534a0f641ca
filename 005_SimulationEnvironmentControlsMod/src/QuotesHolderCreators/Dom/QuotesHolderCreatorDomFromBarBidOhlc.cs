/*
 * Replays one bid bar as four single-level DOM snapshots in Open, High, Low, Close order, each
 * with an ask placed askOffset ticks from its bid. The snapshots are stamped 0 to 3 DateTime ticks
 * after the bar's TimeLeft so they stay in that order.
 */
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

using System;
using System.Collections.Generic;
using System.Linq;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer.Utils;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarBidOhlc : QuotesHolderCreatorDomBase
{
    /// <summary>
    /// Distance of the ask from the bid, counted in the tick size of the first VariableTickList
    /// entry.
    /// </summary>
    private readonly int askOffset;

    public QuotesHolderCreatorDomFromBarBidOhlc(MessageSymbol messageSymbol, bool useCustomDomSize, double customDomSize, int askOffset) : base(messageSymbol, useCustomDomSize, customDomSize)
    {
        this.askOffset = askOffset;
    }

    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        // Only index 0 is read; anything other than a HistoryItemBar there yields no quotes.
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar item)
        {
            return Array.Empty<QuotesHolder>();
        }

        // A quarter of the volume per snapshot makes the four add up to the bar's volume before
        // CorrectSize: a volume of 400 gives 100 each. A NaN volume falls back to the tick count.
        var size = CorrectSize((double.IsNaN(item.Volume) ? item.Ticks : item.Volume) * 0.25);

        return
        [
            new QuotesHolder
            {
                // The ask offset is recomputed for each snapshot; with askOffset 1 and tick size
                // 0.25, an Open of 100 gives an ask of 100.25.
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = item.TimeLeft,
                    Bids = [new PriceLevelItem { Id = "0", Price = item.Open, Size = size }],
                    Asks = [new PriceLevelItem { Id = "0", Price = item.Open + askOffset * messageSymbol.VariableTickList.First().TickSize, Size = size }]
                }
            },

            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = item.TimeLeft.AddTicks(1),

                    Bids = [new PriceLevelItem { Id = "0", Price = item.High, Size = size }],
                    Asks = [new PriceLevelItem { Id = "0", Price = item.High + askOffset * messageSymbol.VariableTickList.First().TickSize, Size = size }]
                }
            },

            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = item.TimeLeft.AddTicks(2),

                    Bids = [new PriceLevelItem { Id = "0", Price = item.Low, Size = size }],
                    Asks = [new PriceLevelItem { Id = "0", Price = item.Low + askOffset * messageSymbol.VariableTickList.First().TickSize, Size = size }]
                }
            },

            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = item.TimeLeft.AddTicks(3),

                    Bids = [new PriceLevelItem { Id = "0", Price = item.Close, Size = size }],
                    Asks = [new PriceLevelItem { Id = "0", Price = item.Close + askOffset * messageSymbol.VariableTickList.First().TickSize, Size = size }]
                }
            }
        ];
    }
}
