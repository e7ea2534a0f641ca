using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;

using System;
using System.Collections.Generic;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;
using EmulatorBasedHelper;
using TradingPlatform.BusinessLayer.Utils;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

/// <summary>
/// Emits Open, High, Low, Close as four quotes, bids from the first bar and asks from the second.
/// </summary>
internal sealed class QuotesHolderCreatorDomFromBarBidAskOhlc : QuotesHolderCreatorDomBase
{
    public QuotesHolderCreatorDomFromBarBidAskOhlc(MessageSymbol messageSymbol, bool useCustomDomSize, double customDomSize) : base(messageSymbol, useCustomDomSize, customDomSize)
    {
    }

    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        // Each slot must hold a bar; otherwise no quotes are produced.
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar item1)
        {
            return Array.Empty<QuotesHolder>();
        }
        if (quoteGeneratorCacheItem[1] is not HistoryItemBar item2)
        {
            return Array.Empty<QuotesHolder>();
        }

        // A quarter of the volume per quote, so the four quotes together carry the bar's volume;
        // Ticks is used when Volume is NaN.
        var size1 = CorrectSize((double.IsNaN(item1.Volume) ? item1.Ticks : item1.Volume) * 0.25);
        var size2 = CorrectSize((double.IsNaN(item2.Volume) ? item2.Ticks : item2.Volume) * 0.25);

        return
        [
            new QuotesHolder
            {
                // Quotes are one time tick apart in O, H, L, C order, regardless of the order in
                // which price actually moved inside the bar.
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = item1.TimeLeft,
                    Bids = [new PriceLevelItem { Id = "0", Price = item1.Open, Size = size1 }],
                    Asks = [new PriceLevelItem { Id = "0", Price = item2.Open, Size = size2 }]
                }
            },

            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = item1.TimeLeft.AddTicks(1),

                    Bids = [new PriceLevelItem { Id = "0", Price = item1.High, Size = size1 }],
                    Asks = [new PriceLevelItem { Id = "0", Price = item2.High, Size = size2 }]
                }
            },

            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = item1.TimeLeft.AddTicks(2),

                    Bids = [new PriceLevelItem { Id = "0", Price = item1.Low, Size = size1 }],
                    Asks = [new PriceLevelItem { Id = "0", Price = item2.Low, Size = size2 }]
                }
            },

            new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,
                    QuoteTime = item1.TimeLeft.AddTicks(3),

                    Bids = [new PriceLevelItem { Id = "0", Price = item1.Close, Size = size1 }],
                    Asks = [new PriceLevelItem { Id = "0", Price = item2.Close, Size = size2 }]
                }
            }
        ];
    }
}
