/*
 * Replays a bid bar and its matching ask bar as four single-level DOM snapshots in Open, High,
 * Low, Close order. Bid prices come from the bid bar and ask prices from the ask bar, while every
 * timestamp is based on the bid bar's TimeLeft.
 */
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer.Utils;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarBidAskOhlc : QuotesHolderCreatorDomBase
{
    public QuotesHolderCreatorDomFromBarBidAskOhlc(MessageSymbol messageSymbol, bool useCustomDomSize, double customDomSize) : base(messageSymbol, useCustomDomSize, customDomSize)
    {
    }

    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        // Index 0 must be the bid bar and index 1 the ask bar; if either is anything other than a
        // HistoryItemBar, no quotes are produced.
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar bidBar)
        {
            return Array.Empty<QuotesHolder>();
        }
        if (quoteGeneratorCacheItem[1] is not HistoryItemBar askBar)
        {
            return Array.Empty<QuotesHolder>();
        }

        // Each of the four snapshots carries a quarter of its bar's volume, so a volume of 400
        // gives 100 per snapshot before CorrectSize. A NaN volume falls back to the tick count.
        var size1 = CorrectSize((double.IsNaN(bidBar.Volume) ? bidBar.Ticks : bidBar.Volume) * 0.25);
        var size2 = CorrectSize((double.IsNaN(askBar.Volume) ? askBar.Ticks : askBar.Volume) * 0.25);

        return
        [
            new QuotesHolder
            {
                // The four snapshots are stamped 0, 1, 2 and 3 DateTime ticks after TimeLeft,
                // which keeps them strictly ordered within a 300 nanosecond span.
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bidBar.TimeLeft,
                    Bids = [new PriceLevelItem { Id = "0", Price = bidBar.Open, Size = size1 }],
                    Asks = [new PriceLevelItem { Id = "0", Price = askBar.Open, Size = size2 }]
                }
            },

            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bidBar.TimeLeft.AddTicks(1),

                    Bids = [new PriceLevelItem { Id = "0", Price = bidBar.High, Size = size1 }],
                    Asks = [new PriceLevelItem { Id = "0", Price = askBar.High, Size = size2 }]
                }
            },

            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bidBar.TimeLeft.AddTicks(2),

                    Bids = [new PriceLevelItem { Id = "0", Price = bidBar.Low, Size = size1 }],
                    Asks = [new PriceLevelItem { Id = "0", Price = askBar.Low, Size = size2 }]
                }
            },

            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = bidBar.TimeLeft.AddTicks(3),

                    Bids = [new PriceLevelItem { Id = "0", Price = bidBar.Close, Size = size1 }],
                    Asks = [new PriceLevelItem { Id = "0", Price = askBar.Close, Size = size2 }]
                }
            }
        ];
    }
}
