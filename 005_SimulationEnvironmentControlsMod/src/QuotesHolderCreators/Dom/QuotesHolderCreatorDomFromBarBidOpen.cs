/*
 * Reduces one bid bar to a single single-level DOM snapshot at its Open price, stamped at the
 * bar's TimeLeft, with the ask placed askOffset ticks away.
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

internal sealed class QuotesHolderCreatorDomFromBarBidOpen : QuotesHolderCreatorDomBase
{
    private readonly int askOffset;

    public QuotesHolderCreatorDomFromBarBidOpen(MessageSymbol messageSymbol, bool useCustomDomSize, double customDomSize, int askOffset) : base(messageSymbol, useCustomDomSize, customDomSize)
    {
        this.askOffset = askOffset;
    }

    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar item)
        {
            return Array.Empty<QuotesHolder>();
        }

        // The single snapshot carries the bar's full volume, or its tick count when Volume is NaN,
        // passed through CorrectSize.
        var size = CorrectSize(double.IsNaN(item.Volume) ? item.Ticks : item.Volume);

        return
        [
            new QuotesHolder
            {
                // The ask is Open plus askOffset times the first tick size: Open 50, askOffset 3
                // and tick size 0.01 give 50.03. An empty VariableTickList makes First throw.
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = item.TimeLeft,
                    Bids = [new PriceLevelItem { Id = "0", Price = item.Open, Size = size }],
                    Asks = [new PriceLevelItem { Id = "0", Price = item.Open + askOffset * messageSymbol.VariableTickList.First().TickSize, Size = size }]
                }
            }
        ];
    }
}
