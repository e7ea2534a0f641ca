/*
 * Replays a paired bid bar and ask bar as a run of single-level DOM snapshots. The run starts with
 * a quote at both Open prices, then walks across each bar's price range in steps of tickSizeStep
 * ticks, and ends with a quote at both Close prices. Both walks run in one loop, sized by the
 * larger level count that the base class's PriceLevelsCount returns. Each side's volume is split
 * evenly over all snapshots. Every snapshot is stamped one DateTime tick after the previous one,
 * starting at the bid bar's TimeLeft.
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

internal sealed class QuotesHolderCreatorDomFromBarBidAskEveryPriceInside : QuotesHolderCreatorDomBase
{
    private readonly EveryPriceInsideBarDirection direction;
    /// <summary>
    /// Number of symbol ticks between consecutive visited prices, so the walk step is tickSizeStep
    /// times the first tick size.
    /// </summary>
    private readonly int tickSizeStep;

    public QuotesHolderCreatorDomFromBarBidAskEveryPriceInside(MessageSymbol messageSymbol, bool useCustomDomSize, double customDomSize, EveryPriceInsideBarDirection everyPriceInsideBarDirection, int tickSizeStep) : base(messageSymbol, useCustomDomSize, customDomSize)
    {
        direction = everyPriceInsideBarDirection;
        this.tickSizeStep = tickSizeStep;
    }

    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        // Index 0 must hold the bid bar and index 1 the ask bar; if either is not a
        // HistoryItemBar, no quotes are produced at all.
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar bidBar)
        {
            return Array.Empty<QuotesHolder>();
        }
        if (quoteGeneratorCacheItem[1] is not HistoryItemBar askBar)
        {
            return Array.Empty<QuotesHolder>();
        }

        var list = new List<QuotesHolder>();

        //insideBarDirection
        var insideDirection1 = direction == EveryPriceInsideBarDirection.BasedOnBarDirection
            ? bidBar.Close > bidBar.Open ? EveryPriceInsideBarDirection.LowHigh : EveryPriceInsideBarDirection.HighLow
            : direction;
        // Each bar's direction is resolved on its own, so the bid walk may rise while the ask walk
        // falls. A bar whose Close equals or is below its Open walks HighLow.
        var insideDirection2 = direction == EveryPriceInsideBarDirection.BasedOnBarDirection
            ? askBar.Close > askBar.Open ? EveryPriceInsideBarDirection.LowHigh : EveryPriceInsideBarDirection.HighLow
            : direction;

        // Tick size comes only from the first entry of VariableTickList, so that list must not be
        // empty for First to succeed.
        var tickSizeForSymbol = messageSymbol.VariableTickList.First().TickSize;
        var barSpace1 = PriceLevelsCount(bidBar, tickSizeForSymbol, tickSizeStep);
        var barSpace2 = PriceLevelsCount(askBar, tickSizeForSymbol, tickSizeStep);
        // Both walks share one loop, so it runs for the larger count: with barSpace1 = 5 and
        // barSpace2 = 3 the loop makes 5 inside quotes.
        var insideBarCount = Math.Max(barSpace1, barSpace2);
        // The divisor adds the start and end quotes, so a volume of 700 with insideBarCount 5
        // gives 700 / 7 = 100 per snapshot before CorrectSize. A NaN volume falls back to the tick
        // count.
        var size1 = CorrectSize((double.IsNaN(bidBar.Volume) ? bidBar.Ticks : bidBar.Volume) / (insideBarCount + 2));
        var size2 = CorrectSize((double.IsNaN(askBar.Volume) ? askBar.Ticks : askBar.Volume) / (insideBarCount + 2));

        //start
        list.Add(new QuotesHolder
        {
            Dom = new DomWrapper
            {
                SymbolId = messageSymbol.Id,
                QuoteTime = bidBar.TimeLeft,
                Bids = [new PriceLevelItem { Id = "0", Price = bidBar.Open, Size = size1 }],
                Asks = [new PriceLevelItem { Id = "0", Price = askBar.Open, Size = size2 }]
            }
        });

        //inside
        double price1, priceStep1, price2, priceStep2;
        // HighLow starts at High and steps down, while LowHigh starts at Low and steps up. For
        // tick size 0.25 and tickSizeStep 2 the step is 0.5 either way.
        switch (insideDirection1)
        {
            case EveryPriceInsideBarDirection.HighLow:
                price1 = bidBar.High;
                priceStep1 = -tickSizeForSymbol * tickSizeStep;
                break;
            case EveryPriceInsideBarDirection.LowHigh:
                price1 = bidBar.Low;
                priceStep1 = tickSizeForSymbol * tickSizeStep;
                break;
            case EveryPriceInsideBarDirection.BasedOnBarDirection:
            default:
                price1 = 0;
                priceStep1 = 0;
                break;
        }

        switch (insideDirection2)
        {
            case EveryPriceInsideBarDirection.HighLow:
                price2 = askBar.High;
                priceStep2 = -tickSizeForSymbol * tickSizeStep;
                break;
            case EveryPriceInsideBarDirection.LowHigh:
                price2 = askBar.Low;
                priceStep2 = tickSizeForSymbol * tickSizeStep;
                break;
            case EveryPriceInsideBarDirection.BasedOnBarDirection:
            default:
                price2 = 0;
                priceStep2 = 0;
                break;
        }

        // Snapshot ii is stamped ii + 1 ticks after TimeLeft, so the end quote, stamped at
        // insideBarCount + 1, sorts after every inside quote.
        for (int ii = 0; ii < insideBarCount; ii++)
        {
            list.Add(new QuotesHolder
            {
                Dom = new DomWrapper
                {
                    SymbolId = messageSymbol.Id,

                    QuoteTime = bidBar.TimeLeft.AddTicks(ii + 1),
                    Bids = [new PriceLevelItem { Id = "0", Price = price1, Size = size1 }],
                    Asks = [new PriceLevelItem { Id = "0", Price = price2, Size = size2 }]
                }
            });
            // Once the shorter bar has used its own levels, its price stops being advanced, so it
            // is not pushed past its range; it stays on its last visited level.
            if (ii < barSpace1 - 1)
            {
                price1 += priceStep1;
            }
            if (ii < barSpace2 - 1)
            {
                price2 += priceStep2;
            }
        }

        //end
        list.Add(new QuotesHolder
        {
            Dom = new DomWrapper
            {
                SymbolId = messageSymbol.Id,
                QuoteTime = bidBar.TimeLeft.AddTicks(insideBarCount + 1),
                Bids = [new PriceLevelItem { Id = "0", Price = bidBar.Close, Size = size1 }],
                Asks = [new PriceLevelItem { Id = "0", Price = askBar.Close, Size = size2 }]
            }
        });

        return list;
    }
}
