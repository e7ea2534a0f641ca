/*
 * Reduces a bid bar and its ask bar to one single-level DOM snapshot at their Open prices, stamped
 * with the bid bar's TimeLeft.
 */
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer.Utils;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarBidAskOpen : QuotesHolderCreatorDomBase
{
    public QuotesHolderCreatorDomFromBarBidAskOpen(MessageSymbol messageSymbol, bool useCustomDomSize, double customDomSize) : base(messageSymbol, useCustomDomSize, customDomSize)
    {
    }

    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        // Needs the bid bar at index 0 and the ask bar at index 1; otherwise it returns an empty
        // sequence.
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar bidBar)
        {
            return Array.Empty<QuotesHolder>();
        }
        if (quoteGeneratorCacheItem[1] is not HistoryItemBar askBar)
        {
            return Array.Empty<QuotesHolder>();
        }

        return
        [
            new QuotesHolder
            {
                // With only one snapshot per bar, each side gets its bar's whole volume, or its
                // tick count when Volume is NaN, passed through CorrectSize.
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bidBar.TimeLeft,
                    Bids = [new PriceLevelItem { Id = "0", Price = bidBar.Open, Size = CorrectSize(double.IsNaN(bidBar.Volume) ? bidBar.Ticks : bidBar.Volume) }],
                    Asks = [new PriceLevelItem { Id = "0", Price = askBar.Open, Size = CorrectSize(double.IsNaN(askBar.Volume) ? askBar.Ticks : askBar.Volume) }]
                }
            }
        ];
    }
}
