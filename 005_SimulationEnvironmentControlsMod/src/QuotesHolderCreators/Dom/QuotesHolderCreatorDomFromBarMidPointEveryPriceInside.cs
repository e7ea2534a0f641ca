/*
 * Replays one bar as a run of one-level depth-of-market snapshots: one at the open, one for each
 * price stepped through the bar's range, and one at the close. The inside walk runs low to high or
 * high to low; in Auto mode the bar's direction chooses it. The inherited PriceLevelsCount gives
 * the number of inside prices, and the bar volume is spread evenly over all domItemsCount + 2
 * snapshots. Each snapshot is one tick later than the one before, so the replay order is kept.
 */
using System.Collections.Generic;
using EmulatorBasedHelper;
using SimulationEnvironmentControls.Models.DomQuoteObjectCreators;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace SimulationEnvironmentControls.Models.QuotesHolderCreators.Dom;

internal sealed class QuotesHolderCreatorDomFromBarMidPointEveryPriceInside : QuotesHolderCreatorDomBase
{
    private readonly int askOffset;

    private readonly int bidOffset;

    /// <summary>
    /// A fixed walk order, or Auto to choose it from each bar separately in GenerateQuotesMsgs.
    /// </summary>
    private readonly EveryPriceInsideBarDirection direction;

    /// <summary>
    /// Number of ticks between consecutive inside prices; a value of 2 with tick size 0.25 moves
    /// the price 0.50 per step.
    /// </summary>
    private readonly int tickSizeStep;

    public QuotesHolderCreatorDomFromBarMidPointEveryPriceInside(
        MessageSymbol messageSymbol,
        bool useCustomDomSize,
        double customDomSize,
        int askOffset,
        int bidOffset,
        EveryPriceInsideBarDirection everyPriceInsideBarDirection,
        int tickSizeStep)
        : base(messageSymbol, useCustomDomSize, customDomSize)
    {
        this.askOffset = askOffset;
        this.bidOffset = bidOffset;
        direction = everyPriceInsideBarDirection;
        this.tickSizeStep = tickSizeStep;
    }

    public override IEnumerable<QuotesHolder> GenerateQuotesMsgs(IHistoryItem[] quoteGeneratorCacheItem)
    {
        // Index 0 is read without a check, so an empty array throws; null or a non-bar item
        // returns an empty sequence.
        if (quoteGeneratorCacheItem[0] is not HistoryItemBar bar)
        {
            return Array.Empty<QuotesHolder>();
        }

        List<QuotesHolder> result = [];

        // Auto resolves to LowToHigh only when the close is strictly above the open; a flat or
        // falling bar walks HighToLow. After this step dir is never Auto, so the switch below
        // matches one of its two cases.
        var dir = direction == EveryPriceInsideBarDirection.Auto
            ? bar.Close > bar.Open ? EveryPriceInsideBarDirection.LowToHigh : EveryPriceInsideBarDirection.HighToLow
            : direction;

        // Read once and reused for every price. Only the first tick-size entry counts, and an
        // empty list makes First throw InvalidOperationException.
        var tickSize = messageSymbol.VariableTickList.First().TickSize;
        var domItemsCount = PriceLevelsCount(bar, tickSize, tickSizeStep);
        // The +2 counts the open and close snapshots around the inside walk. With volume 120 and 4
        // inside levels, each of the 6 snapshots gets 20 before CorrectSize.
        var customDomSize = CorrectSize(bar.Volume / (domItemsCount + 2));

        // The open snapshot is stamped at TimeLeft itself, ahead of every other snapshot from this
        // bar.
        result.Add(new QuotesHolder
        {
            Dom = new DomWrapper
            {
                SymbolId = messageSymbol.Id,
                QuoteTime = bar.TimeLeft,
                Bids =
                [
                    new PriceLevelItem
                    {
                        Id = "0",
                        Price = bar.Open - bidOffset * tickSize,
                        Size = customDomSize,
                    },
                ],
                Asks =
                [
                    new PriceLevelItem
                    {
                        Id = "0",
                        Price = bar.Open + askOffset * tickSize,
                        Size = customDomSize,
                    },
                ],
            },
        });

        switch (dir)
        {
            case EveryPriceInsideBarDirection.HighToLow:
            {
                for (var i = 0; i < domItemsCount; i++)
                {
                    // Steps down from the high. With High 101.00, tick size 0.25 and tickSizeStep
                    // 2, i = 0, 1, 2 gives 101.00, 100.50 and 100.00; the first inside price is
                    // the high itself.
                    var temp = bar.High - i * tickSizeStep * tickSize;
                    // Time offsets i + 1 run from 1 to domItemsCount, so these snapshots fall
                    // between the open at offset 0 and the close at offset domItemsCount + 1.
                    result.Add(new QuotesHolder
                    {
                        Dom = new DomWrapper
                        {
                            SymbolId = messageSymbol.Id,
                            QuoteTime = bar.TimeLeft.AddTicks(i + 1),
                            Bids =
                            [
                                new PriceLevelItem
                                {
                                    Id = "0",
                                    Price = temp - bidOffset * tickSize,
                                    Size = customDomSize,
                                },
                            ],
                            Asks =
                            [
                                new PriceLevelItem
                                {
                                    Id = "0",
                                    Price = temp + askOffset * tickSize,
                                    Size = customDomSize,
                                },
                            ],
                        },
                    });
                }

                break;
            }

            case EveryPriceInsideBarDirection.LowToHigh:
            {
                for (var i = 0; i < domItemsCount; i++)
                {
                    // Mirrors the falling walk: it starts at the low itself and rises by
                    // tickSizeStep ticks per step.
                    var temp = bar.Low + i * tickSizeStep * tickSize;
                    result.Add(new QuotesHolder
                    {
                        Dom = new DomWrapper
                        {
                            SymbolId = messageSymbol.Id,
                            QuoteTime = bar.TimeLeft.AddTicks(i + 1),
                            Bids =
                            [
                                new PriceLevelItem
                                {
                                    Id = "0",
                                    Price = temp - bidOffset * tickSize,
                                    Size = customDomSize,
                                },
                            ],
                            Asks =
                            [
                                new PriceLevelItem
                                {
                                    Id = "0",
                                    Price = temp + askOffset * tickSize,
                                    Size = customDomSize,
                                },
                            ],
                        },
                    });
                }

                break;
            }
        }

        // The close snapshot is added last, one tick after the final inside price. If
        // domItemsCount is 0 the loop adds nothing and the close comes one tick after the open.
        result.Add(new QuotesHolder
        {
            Dom = new DomWrapper
            {
                SymbolId = messageSymbol.Id,
                QuoteTime = bar.TimeLeft.AddTicks(1 + domItemsCount),
                Bids =
                [
                    new PriceLevelItem
                    {
                        Id = "0",
                        Price = bar.Close - bidOffset * tickSize,
                        Size = customDomSize,
                    },
                ],
                Asks =
                [
                    new PriceLevelItem
                    {
                        Id = "0",
                        Price = bar.Close + askOffset * tickSize,
                        Size = customDomSize,
                    },
                ],
            },
        });

        return result;
    }
}
