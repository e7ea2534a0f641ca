/*
 * Turns live quote, trade and mark messages into tick-level history items and works out a tick
 * direction for each new bid, ask or trade price. Initialize records the requested history type
 * and whether the venue supplies trade directions. AggregateHistory returns the loaded history
 * unchanged and keeps its final item in lastItem. ProcessQuote then compares each incoming message
 * against lastItem, replaces it, and raises OnNewHistoryItem. The static constructor checks
 * signatures and assembly metadata before the type is first used, and ends the process if any
 * check fails.
 */
using System;
using TradingPlatform.BusinessLayer;
using System.Collections.Generic;
using System.Linq;
using HistoryProcessorTick;
using Integrity;
using Resources;

namespace HistoryProcessorTick
{
    public sealed class HistoryProcessorTick : HistoryProcessor
    {
        /// <summary>
        /// Set only by Initialize; until then it holds the enum's default value.
        /// </summary>
        private HistoryType historyType;
        /// <summary>
        /// Baseline for tick direction: the last loaded item, then the most recent live quote or
        /// trade. Mark messages never replace it.
        /// </summary>
        private IHistoryItem lastItem;
        /// <summary>
        /// Stays false unless the symbol's history metadata says the server sends trade directions.
        /// </summary>
        private Boolean serverSideTickDirectionSpecified = false;

        /// <summary>
        /// Describes the default aggregation this processor handles: ticks built from Last (trade)
        /// prices.
        /// </summary>
        public static HistoryAggregation GetInfo()
        {
            return new HistoryAggregationTick(HistoryType.Last);
        }

        /// <summary>
        /// Runs once, before the type is first used. It checks the signatures of the platform Core
        /// assembly file and of this assembly, then requires both assemblies to report the same
        /// product and version. Any failure calls Environment.Exit.
        /// </summary>
        static HistoryProcessorTick()
        {
            SignatureVerifier.Verify(typeof(Core).Assembly.Location);
            SignatureVerifier.Verify(typeof(HistoryProcessorTick).Assembly.Location);
            AssemblyVerifier.Verify(typeof(Core).Assembly, typeof(HistoryProcessorTick).Assembly);
        }

        /// <summary>
        /// Chooses the live stream to subscribe to. Bid, Ask, Midpoint and BidAsk all need the full
        /// quote stream, and any unlisted history type yields null.
        /// </summary>
        public override SubscribeQuoteType? GetSubscribeQuoteType 
        {
            get
            {
                switch (historyType)
                {
                    case HistoryType.Last:
                        return SubscribeQuoteType.Last;

                    case HistoryType.Bid:
                    case HistoryType.Ask:
                    case HistoryType.Midpoint:
                    case HistoryType.BidAsk:
                        return SubscribeQuoteType.Quote;

                    case HistoryType.Mark:
                        return SubscribeQuoteType.Mark;

                    default:
                        return default(SubscribeQuoteType?);
                }
            }        
        }

        public HistoryProcessorTick()
        {
        }

        public override void Initialize(HistoryRequestParameters historyRequestParameters)
        {
            base.Initialize(historyRequestParameters);

            // The pattern both rejects non-tick aggregations, putting the aggregation's name after
            // the message prefix, and binds the tick aggregation for the next line.
            if (!(historyRequestParameters.Aggregation is HistoryAggregationTick aggregation))
                throw new InvalidOperationException(StringTable.UnsupportedAggregationPrefix() + historyRequestParameters.Aggregation.Name);

            historyType = aggregation.HistoryType;

            // The null-conditional on Symbol means that a missing symbol or missing metadata
            // leaves the flag false.
            if (historyRequestParameters.Symbol?.HistoryMetadata is not null)
                serverSideTickDirectionSpecified = 
                    historyRequestParameters.Symbol.HistoryMetadata.ServerSideTickDirectionAvailable;
        }

        public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
        {
            if (historyHolder is null) 
                throw new ArgumentNullException(StringTable.HistoryHolderName());

            if (historyHolder.History is null) 
                throw new ArgumentNullException(StringTable.HistoryName());

            if (!(historyHolder.RequestParameters.Aggregation is HistoryAggregationTick))
                throw new InvalidOperationException(StringTable.WrongAggregationMessage());

            // Null for an empty history, in which case the first live tick gets
            // TickDirection.None.
            lastItem = historyHolder.History.LastOrDefault();

            // Tick aggregation needs no bucketing, so the stored list is returned as it is.
            return historyHolder.History;
        }

        public override void ProcessQuote(MessageQuote messageQuote)
        {
            switch (messageQuote)
            {
                case Quote quote:
                {
                    TickDirection bidTickDirection = TickDirection.None;
                    TickDirection askTickDirection = TickDirection.None;
                    // Only a previous HistoryItemTick is a usable baseline. If the previous item
                    // was a trade, or there is none, both directions stay None.
                    if (lastItem is HistoryItemTick item)
                    {
                        // Bid and ask each use the previous item's price and direction on their
                        // own side.
                        bidTickDirection = Symbol.DetermineTickDirection(item.Bid, quote.Bid, item.BidTickDirection);
                        askTickDirection = Symbol.DetermineTickDirection(item.Ask, quote.Ask, item.AskTickDirection);
                    }

                    HistoryItemTick newQuote = new HistoryItemTick
                    {
                        TicksLeft = quote.Time.Ticks,
                        Bid = quote.Bid,
                        BidSize = quote.BidSize,
                        BidTickDirection = bidTickDirection,
                        Ask = quote.Ask,
                        AskSize = quote.AskSize,
                        AskTickDirection = askTickDirection,
                    };

                    // lastItem is updated here, so the next quote compares against this one.
                    lastItem = newQuote;
                    OnNewHistoryItem(new HistoryEventArgs
                    {
                        HistoryItem = newQuote
                    });
                    break;
                }
                case Last last:
                {
                    TickDirection tickDirection = TickDirection.None;
                    // A direction sent by the venue wins, and lastItem is not consulted.
                    if (serverSideTickDirectionSpecified)
                    {
                        tickDirection = last.TickDirection; //use the tick direction sent by the venue
                    }
                    else if (lastItem is HistoryItemLast item)
                    {
                        // Needs a previous trade item. After a quote, the trade direction falls
                        // back to None.
                        tickDirection = Symbol.DetermineTickDirection(item.Price, last.Price, item.TickDirection);
                    }

                    HistoryItemLast newLast = new HistoryItemLast
                    {
                        TicksLeft = last.Time.Ticks,
                        Price = last.Price,
                        Volume = last.Size,
                        TickDirection = tickDirection,
                        AggressorFlag = last.AggressorFlag
                    };

                    // Replaced after every trade so the next trade compares against this one.
                    lastItem = newLast;

                    OnNewHistoryItem(new HistoryEventArgs
                    {
                        HistoryItem = newLast
                    });
                    break;
                }
                // Marks carry no tick direction and do not replace lastItem, so quote and trade
                // comparisons continue across them.
                case Mark mark:
                {
                    HistoryItemMark newMark = new HistoryItemMark()
                    {
                        TicksLeft = mark.Time.Ticks,
                        Price = mark.Price,
                        Volume = mark.Size
                    };

                    OnNewHistoryItem(new HistoryEventArgs
                    {
                        HistoryItem = newMark
                    });
                    break;
                }
            }
        }

        /// <summary>
        /// Drops the baseline reference before the base class cleans up.
        /// </summary>
        public override void Dispose()
        {
            lastItem = null;

            base.Dispose();
        }
    }
}
