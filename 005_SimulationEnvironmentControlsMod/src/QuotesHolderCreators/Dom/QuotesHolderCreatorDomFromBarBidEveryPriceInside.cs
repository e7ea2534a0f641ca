/*
 * Replays one bid bar as a run of single-level DOM snapshots: Open, then every price level across
 * the bar's range in steps of tickSizeStep ticks, then Close. Each ask is its bid plus askOffset
 * ticks, and the bar's volume is spread evenly over all snapshots. The number of inside levels
 * comes from the base class's PriceLevelsCount. Snapshots are stamped one DateTime tick apart from
 * TimeLeft so they stay in order.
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

internal sealed class QuotesHolderCreatorDomFromBarBidEveryPriceInside : QuotesHolderCreatorDomBase
{
    private readonly int askOffset;
    private readonly EveryPriceInsideBarDirection direction;
    private readonly int tickSizeStep;

    public QuotesHolderCreatorDomFromBarBidEveryPriceInside(MessageSymbol messageSymbol, bool useCustomDomSize, double customDomSize, int askOffset, EveryPriceInsideBarDirection everyPriceInsideBarDirection, int tickSizeStep) : base(messageSymbol, useCustomDomSize, customDomSize)
    {
        this.askOffset = askOffset;
        direction = everyPriceInsideBarDirection;
        this.tickSizeStep = tickSizeStep;
    }

    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar item)
        {
            return Array.Empty<QuotesHolder>();
        }

        var list = new List<QuotesHolder>();

        // BasedOnBarDirection walks up from Low for a rising bar and down from High otherwise,
        // including when Close equals Open.
        var insideDirection = direction == EveryPriceInsideBarDirection.BasedOnBarDirection
            ? item.Close > item.Open ? EveryPriceInsideBarDirection.LowHigh : EveryPriceInsideBarDirection.HighLow
            : direction;

        // Only the first VariableTickList entry is used, both for the walk step and for the ask
        // offset.
        var tickSizeForSymbol = messageSymbol.VariableTickList.First().TickSize;
        var barSpace = PriceLevelsCount(item, tickSizeForSymbol, tickSizeStep);
        // Dividing by barSpace + 2 counts the start and end quotes: a volume of 600 with barSpace
        // 4 gives 100 per snapshot before CorrectSize.
        var size = CorrectSize((double.IsNaN(item.Volume) ? item.Ticks : item.Volume) / (barSpace + 2));

        //start
        list.Add(new QuotesHolder
        {
            Dom = new DomWrapper
            {
                SymbolId = messageSymbol.Id,
                QuoteTime = item.TimeLeft,
                Bids = [new PriceLevelItem { Id = "0", Price = item.Open, Size = size }],
                Asks = [new PriceLevelItem { Id = "0", Price = item.Open + askOffset * tickSizeForSymbol, Size = size }]
            }
        });

        //inside
        switch (insideDirection)
        {
            // Price i is High minus i steps, computed from the index rather than accumulated. With
            // High 101, tick size 0.25, tickSizeStep 1 and barSpace 3, the bids are 101, 100.75
            // and 100.5.
            case EveryPriceInsideBarDirection.HighLow:
            {
                for (int i = 0; i < barSpace; i++)
                {
                    var price = item.High - i * tickSizeForSymbol * tickSizeStep;
                    list.Add(new QuotesHolder
                    {
                        Dom = new DomWrapper
                        {
                            SymbolId = messageSymbol.Id,
                            QuoteTime = item.TimeLeft.AddTicks(i + 1),
                            Bids = [new PriceLevelItem { Id = "0", Price = price, Size = size }],
                            Asks = [new PriceLevelItem { Id = "0", Price = price + askOffset * tickSizeForSymbol, Size = size }]
                        }
                    });
                }
                break;
            }
            // Mirrors HighLow, starting at Low and adding i steps for each index.
            case EveryPriceInsideBarDirection.LowHigh:
            {
                for (int i = 0; i < barSpace; i++)
                {
                    var price = item.Low + i * tickSizeForSymbol * tickSizeStep;
                    list.Add(new QuotesHolder
                    {
                        Dom = new DomWrapper
                        {
                            SymbolId = messageSymbol.Id,
                            QuoteTime = item.TimeLeft.AddTicks(i + 1),
                            Bids = [new PriceLevelItem { Id = "0", Price = price, Size = size }],
                            Asks = [new PriceLevelItem { Id = "0", Price = price + askOffset * tickSizeForSymbol, Size = size }]
                        }
                    });
                }
                break;
            }
        }

        //end
        list.Add(new QuotesHolder
        {
            Dom = new DomWrapper
            {
                SymbolId = messageSymbol.Id,
                QuoteTime = item.TimeLeft.AddTicks(barSpace + 1),
                Bids = [new PriceLevelItem { Id = "0", Price = item.Close, Size = size }],
                Asks = [new PriceLevelItem { Id = "0", Price = item.Close + askOffset * tickSizeForSymbol, Size = size }]
            }
        });

        // The result holds barSpace + 2 snapshots, the last one stamped barSpace + 1 ticks after
        // TimeLeft.
        return list;
    }
}
