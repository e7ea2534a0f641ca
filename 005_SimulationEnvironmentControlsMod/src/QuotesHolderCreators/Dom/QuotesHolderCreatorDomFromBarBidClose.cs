/*
 * Builds one single-level DOM snapshot from the Close of a bid bar, deriving the ask from the bid
 * by a fixed number of symbol ticks.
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

internal sealed class QuotesHolderCreatorDomFromBarBidClose : QuotesHolderCreatorDomBase
{
    /// <summary>
    /// Distance of the ask above the bid, counted in ticks; a negative value places the ask below
    /// the bid.
    /// </summary>
    private readonly int askOffset;

    public QuotesHolderCreatorDomFromBarBidClose(MessageSymbol messageSymbol, bool useCustomDomSize, double customDomSize, int askOffset) : base(messageSymbol, useCustomDomSize, customDomSize)
    {
        this.askOffset = askOffset;
    }

    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar item)
        {
            return Array.Empty<QuotesHolder>();
        }

        // Both sides share the bar's full volume, or its tick count when Volume is NaN.
        var size = CorrectSize(double.IsNaN(item.Volume) ? item.Ticks : item.Volume);

        return
        [
            new QuotesHolder
            {
                // The ask is Close plus askOffset times the first tick size: Close 100, askOffset
                // 2 and tick size 0.25 give an ask of 100.5.
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = item.TimeLeft,
                    Bids = [new PriceLevelItem { Id = "0", Price = item.Close, Size = size }],
                    Asks = [new PriceLevelItem { Id = "0", Price = item.Close + askOffset * messageSymbol.VariableTickList.First().TickSize, Size = size }]
                }
            }
        ];
    }
}
