/*
 * Turns Level 2 quotes or stored order-book snapshots into order-book history items, one item for
 * each fixed number of updates. Initialize reads the update count from the requested aggregation
 * and must run before the other members use it. AggregateHistory handles stored history and
 * ProcessQuote handles live quotes. Both feed one shared working book and one shared update
 * counter through the two private Incorporate methods. Each method returns a finished item once
 * the counter reaches the threshold and null otherwise, so callers either add a new item or report
 * an update to the working book.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Strings;
using TradingPlatform.BusinessLayer;
using TradingPlatform.BusinessLayer.Integration;

namespace HistoryProcessorDomByUpdatesCount
{
    public sealed class HistoryProcessorDomByUpdatesCount : HistoryProcessor
    {
        /// <summary>
        /// Number of counted updates after which a book is emitted, taken from the aggregation in
        /// Initialize; a value of 0 lets every update emit.
        /// </summary>
        private int ticksCount;
        /// <summary>
        /// Working order book that quotes are applied to; it stays null until the first non-closed
        /// Level 2 quote or the first DOM snapshot arrives.
        /// </summary>
        private HistoryItemDom lastHistoryItemDom;
        /// <summary>
        /// Updates counted since the last emitted book; it is reset to 0 on every emit.
        /// </summary>
        private int countUpdates;

     public static TradingPlatform.BusinessLayer.HistoryAggregation GetInfo()
     {
            // With a count of 1, every incorporated update produces its own history item.
            return new HistoryAggregationDomByUpdatesCount(1);
     }

        /// <summary>
        /// Level 2 subscription is what routes Level2Quote and DOMQuote messages into ProcessQuote.
        /// </summary>
        public override SubscribeQuoteType? GetSubscribeQuoteType { get => SubscribeQuoteType.Level2; }

        public override void Initialize(HistoryRequestParameters historyRequestParameters)
        {
            // Any other aggregation type is rejected before base initialisation, and the processor
            // is left unconfigured.
            var aggregation = historyRequestParameters.Aggregation as HistoryAggregationDomByUpdatesCount;
            if (aggregation == null)
                throw new InvalidOperationException(StringTable.InvalidAggregationMessage() + historyRequestParameters.Aggregation.Name);

            base.Initialize(historyRequestParameters);
            this.ticksCount = aggregation.TicksCount;
            // Counting starts fresh for each request, so updates from a previous request do not
            // carry over.
            this.countUpdates = 0;
        }

        public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
        {
            if(historyHolder == null)
                throw new ArgumentNullException(StringTable.HistoryHolderParamName());
            if (historyHolder.History == null)
                throw new ArgumentNullException(StringTable.HistoryParamName());

            // The branch follows the aggregation of the stored data, which can differ from the
            // aggregation this processor was initialised with.
            var aggregation = historyHolder.RequestParameters.Aggregation;
            if (aggregation is HistoryAggregationLevel2)
                return historyHolder.History.OfType<HistoryItemLevel2>().Select(x => IncorporateQuote(x)).Where(x => x != null).ToList<IHistoryItem>();
            else if(aggregation is HistoryAggregationDomByUpdatesCount historyAggregationDomByUpdatesCount)
            {
                // Stored snapshots may only be regrouped into a multiple of their own count; for
                // example, a request for 6 over data stored at 2 passes, while a request for 5
                // throws.
                if (this.ticksCount % historyAggregationDomByUpdatesCount.TicksCount != 0)
                    throw new ArgumentNullException(StringTable.TicksCountParamName());

                var aggregatedHistory = new List<IHistoryItem>();
                // The foreach casts every stored item to HistoryItemDom, so history of any other
                // item type throws InvalidCastException here.
                foreach (HistoryItemDom historyItemDom in historyHolder.History)
                {
                    // Each stored snapshot already stands for TicksCount updates; with 2 per
                    // snapshot and a threshold of 6, the third snapshot brings the counter to 6
                    // and is emitted.
                    this.countUpdates += historyAggregationDomByUpdatesCount.TicksCount;
                    var item = IncorporateHistoryItemDom(historyItemDom);
                    if (item != null)
                        aggregatedHistory.Add(item);
                }

                return aggregatedHistory;
            }

            throw new ArgumentNullException(StringTable.UnsupportedAggregationMessage() + historyHolder.RequestParameters.Aggregation.Name);
        }

        public override void ProcessQuote(MessageQuote quote)
        {
            if (quote is Level2Quote level2Quote)
            {
                var item = IncorporateQuote(new HistoryItemLevel2(level2Quote));
                if (item == null)
                {
                    // No item is finished yet, so listeners get the current working book as an
                    // update to the last item.
                    this.OnHistoryItemUpdated(new() { HistoryItem = this.lastHistoryItemDom });
                }
                else
                {
                    this.countUpdates = 0;
                    this.OnNewHistoryItem(new() { HistoryItem = item });
                }
            }
            else if (quote is DOMQuote domQuote)
            {
                // Only IncorporateQuote counts for itself, so the single update a DOM quote brings
                // is counted here.
                this.countUpdates++;
                var item = IncorporateHistoryItemDom(new HistoryItemDom(domQuote));
                if (item == null)
                {
                    this.OnHistoryItemUpdated(new() { HistoryItem = this.lastHistoryItemDom });
                }
                else
                {
                    this.countUpdates = 0;

                    this.OnNewHistoryItem(new() { HistoryItem = item });
                }
            }
        }

        /// <summary>
        /// Applies one price-level change to the working book. It counts the change, and once the
        /// threshold is met it hands the book out and starts a new working one.
        /// </summary>
        private HistoryItemDom IncorporateQuote(HistoryItemLevel2 level2)
        {
            // The counter is incremented before the null and closed checks, so even a closed quote
            // that opens no book counts toward the threshold.
            this.countUpdates++;

            if (this.lastHistoryItemDom == null)
            {
                if (level2.Closed)
                    return null;

                // A quote with a price type other than Bid or Ask still creates an empty working
                // book.
                this.lastHistoryItemDom = new HistoryItemDom();
                switch (level2.PriceType)
                {
                    case QuotePriceType.Bid: this.lastHistoryItemDom.Bids.Add(new HistoryItemLevel2(level2)); break;
                    case QuotePriceType.Ask: this.lastHistoryItemDom.Asks.Add(new HistoryItemLevel2(level2)); break;
                }
            }
            else
            {
                switch (level2.PriceType)
                {
                    case QuotePriceType.Bid:
                        {
                            // Levels are matched by Id. A closed quote removes a matched level,
                            // any other quote replaces it, and an unmatched non-closed quote is
                            // appended; an unmatched closed quote changes nothing.
                            int index = this.lastHistoryItemDom.Bids.FindIndex(x => x.Id == level2.Id);
                            if (index >= 0)
                            {
                                if (level2.Closed)
                                    this.lastHistoryItemDom.Bids.RemoveAt(index);
                                else
                                    this.lastHistoryItemDom.Bids[index] = new HistoryItemLevel2(level2);
                            }
                            else if (!level2.Closed)
                            {
                                this.lastHistoryItemDom.Bids.Add(new HistoryItemLevel2(level2));
                            }
                            break;
                        }

                    case QuotePriceType.Ask:
                        {
                            int index = this.lastHistoryItemDom.Asks.FindIndex(x => x.Id == level2.Id);
                            if (index >= 0)
                            {
                                if (level2.Closed)
                                    this.lastHistoryItemDom.Asks.RemoveAt(index);
                                else
                                    this.lastHistoryItemDom.Asks[index] = new HistoryItemLevel2(level2);
                            }
                            else if (!level2.Closed)
                            {
                                this.lastHistoryItemDom.Asks.Add(new HistoryItemLevel2(level2));
                            }
                            break;
                        }
                }
            }
            // The book takes TicksLeft from the latest quote applied to it.
            this.lastHistoryItemDom.TicksLeft = level2.TicksLeft;

            // With a threshold of 3, the third counted quote returns the book and the next quote
            // starts again from 1.
            if (this.countUpdates >= this.ticksCount)
            {
                this.countUpdates = 0;
                var item = this.lastHistoryItemDom;
                // The returned reference stops being the working book; later quotes go into the
                // object built by the HistoryItemDom constructor.
                this.lastHistoryItemDom = new HistoryItemDom(this.lastHistoryItemDom);
                return item;
            }

            return null;
        }

        private HistoryItemDom IncorporateHistoryItemDom(HistoryItemDom level2)
        {
            // Each snapshot replaces the working book as a whole rather than being merged into it.
            this.lastHistoryItemDom = new HistoryItemDom(level2);

            if (this.countUpdates >= this.ticksCount)
            {
                this.countUpdates = 0;
                // Here a copy of the working book is returned, so later changes to the working
                // book do not alter an emitted snapshot.
                return new HistoryItemDom(this.lastHistoryItemDom);
            }

            return null;
        }
    }
}
