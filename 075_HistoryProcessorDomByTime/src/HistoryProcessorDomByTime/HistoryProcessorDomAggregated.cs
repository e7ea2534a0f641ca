/*
 * Wraps an inner history processor that builds order-book snapshots either every N updates or once
 * per time period, and reshapes each snapshot it gets back. Reshaping merges levels that share a
 * price and trims each side to a depth limit. Initialize validates the aggregation, swaps it in
 * the request for an update-count or time aggregation, creates the inner processor through the
 * core and subscribes to its events. It must run before AggregateHistory, ProcessQuote or
 * GetSubscribeQuoteType, since all of them use the inner processor. History batches go through
 * AggregateHistory, while live quotes reach the inner processor and come back through the two
 * event handlers, which re-raise the reshaped items.
 */
namespace HistoryProcessorDomByTime
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TradingPlatform.BusinessLayer;

    public sealed class HistoryProcessorDomAggregated : HistoryProcessor
    {
        /// <summary>
        /// Latest reshaped snapshot, overwritten by AggregateHistory and by both event handlers.
        /// </summary>
        private HistoryItemDom _lastHistoryItem;
        /// <summary>
        /// Inner processor that does the actual grouping by time or update count; it is null until
        /// Initialize succeeds.
        /// </summary>
        private IHistoryProcessor _historyProcessor;
        /// <summary>
        /// Maximum levels kept per side, where 0 means no cap; Initialize rejects negative values.
        /// </summary>
        private int _priceLevelsLimit;

        /// <summary>
        /// Default descriptor for this aggregation, with a one-second period.
        /// </summary>
        public static HistoryAggregation GetInfo()
        {
            return new HistoryAggregationDomAggregated(Period.SECOND1);
        }

        /// <summary>
        /// Reads the inner processor, so it is only meaningful after Initialize.
        /// </summary>
        public override SubscribeQuoteType? GetSubscribeQuoteType => this._historyProcessor.GetSubscribeQuoteType;

        public override void Initialize(HistoryRequestParameters historyRequestParameters)
        {
            // The type pattern both rejects other aggregations and binds dom, which supplies the
            // limit and the period below.
            if (historyRequestParameters.Aggregation is not HistoryAggregationDomAggregated dom)
            {
                throw new InvalidOperationException("HistoryProcessorDomAggregated works with " + nameof(HistoryAggregationDomAggregated) + $" only and not with {historyRequestParameters.Aggregation.Name}");
            }

            // Runs before the request's Aggregation is replaced, so the base still receives the
            // original DomAggregated descriptor.
            base.Initialize(historyRequestParameters);
            this._priceLevelsLimit = dom.PriceLevelsLimit;
            if (this._priceLevelsLimit < 0)
            {
                throw new InvalidOperationException("PriceLevelsLimit cannot be negative");
            }

            // Replace with real aggregation for processor that works with updates only
            if (dom.Period.BasePeriod == BasePeriod.Tick)
            {
                // With a Tick base period, the period multiplier becomes the number of updates per
                // snapshot.
                historyRequestParameters.Aggregation = new HistoryAggregationDomByUpdatesCount(dom.Period.PeriodMultiplier);
            }
            else
            {
                // Aggregating with the specified time interval
                historyRequestParameters.Aggregation = new HistoryAggregationDomByTime(dom.Period);
            }

            // The request now carries the replacement aggregation, so the processor created here
            // is chosen for that aggregation.
            this._historyProcessor = Core.Instance.HistoryAggregations.CreateHistoryProcessor(historyRequestParameters);
            if (this._historyProcessor == null)
            {
                throw new InvalidOperationException($"Cannot create {this.GetType().Name}");
            }

            this._historyProcessor.NewHistoryItem += this.HistoryProcessorOnNewHistoryItem;
            this._historyProcessor.HistoryItemUpdated += this.HistoryProcessorOnHistoryItemUpdated;
        }

        public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
        {
            if (historyHolder == null)
            {
                throw new ArgumentNullException(nameof(historyHolder));
            }

            if (historyHolder.History == null)
            {
                throw new ArgumentNullException(nameof(historyHolder) + "." + nameof(historyHolder.History));
            }

            // OfType drops any item that is not a DOM snapshot, and each remaining snapshot is
            // reshaped; an empty result leaves _lastHistoryItem null.
            var level2Histories = this._historyProcessor.AggregateHistory(historyHolder).OfType<HistoryItemDom>().Select(x => this.ProcessHistoryItem(x)).ToList<IHistoryItem>();
            this._lastHistoryItem = level2Histories.LastOrDefault() as HistoryItemDom; // Save the last item
            return level2Histories;
        }

        public override void ProcessQuote(MessageQuote messageQuote)
        {
            // Quotes pass through unchanged, and their results come back through the subscribed
            // events.
            this._historyProcessor.ProcessQuote(messageQuote);
        }

        private void HistoryProcessorOnNewHistoryItem(object sender, HistoryEventArgs e)
        {
            // Items that are not DOM snapshots are ignored and nothing is re-raised.
            if (e.HistoryItem is not HistoryItemDom item)
            {
                return;
            }

            this._lastHistoryItem = this.ProcessHistoryItem(item);
            // Subscribers receive fresh event args carrying the reshaped item, never the inner
            // processor's item.
            this.OnNewHistoryItem(new HistoryEventArgs { HistoryItem = this._lastHistoryItem });
        }

        private void HistoryProcessorOnHistoryItemUpdated(object sender, HistoryEventArgs e)
        {
            if (e.HistoryItem is not HistoryItemDom item)
            {
                return;
            }

            this._lastHistoryItem = this.ProcessHistoryItem(item);
            this.OnHistoryItemUpdated(new HistoryEventArgs { HistoryItem = this._lastHistoryItem });
        }

        private HistoryItemDom ProcessHistoryItem(HistoryItemDom item)
        {
            // Bids are sorted from high to low and asks from low to high, so the limit keeps the
            // highest bids and the lowest asks. Example: bids 10.0 size 5, 10.0 size 3 and 9.9
            // size 2 with a limit of 1 give a single bid at 10.0 with size 8.
            var result = new HistoryItemDom
            {
                TicksLeft = item.TicksLeft,
                Bids = this.LimitPriceLevels(GetLevel2(item.Bids).OrderByDescending(x => x.Price)).ToList(),
                Asks = this.LimitPriceLevels(GetLevel2(item.Asks).OrderBy(x => x.Price)).ToList(),
            };

            return result;

            static IEnumerable<HistoryItemLevel2> GetLevel2(IEnumerable<HistoryItemLevel2> values)
            {
                // Levels at the same price are combined: Id becomes the price text, sizes are
                // summed, PriceType comes from the first entry and TicksLeft is the largest in the
                // group.
                return values.GroupBy(x => x.Price).Select(x => new HistoryItemLevel2
                {
                    Id = x.Key.ToString(),
                    Price = x.Key,
                    Size = x.Sum(x => x.Size),
                    PriceType = x.First().PriceType,
                    TicksLeft = x.Max(x => x.TicksLeft),
                });
            }
        }

        private IEnumerable<HistoryItemLevel2> LimitPriceLevels(IEnumerable<HistoryItemLevel2> values)
        {
            if (this._priceLevelsLimit == 0)
            {
                return values;
            }

            return values.Take(this._priceLevelsLimit);
        }
    }
}
