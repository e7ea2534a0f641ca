// Stand-in for the trading platform's API: the platform's own DOM-by-time processor: the order book kept from level-2 changes, one snapshot a period.
using System;
using System.Collections.Generic;
using System.Linq;
namespace TradingPlatform.BusinessLayer
{
    internal sealed partial class DomByTimeHistoryProcessor : HistoryProcessor
    {
        private HistoryItemDom book;
        private long barTicks;
        private long period;

        public override SubscribeQuoteType? GetSubscribeQuoteType => SubscribeQuoteType.Level2;

        public override void Initialize(HistoryRequestParameters historyRequestParameters)
        {
            if (historyRequestParameters.Aggregation is not HistoryAggregationDomByTime aggregation || aggregation.Period.Ticks <= 0)
                throw new InvalidOperationException("DOM by time needs a time period: " + historyRequestParameters.Aggregation?.Name);
            base.Initialize(historyRequestParameters);
            this.period = aggregation.Period.Ticks;
        }

        public override IList<IHistoryItem> AggregateHistory(HistoryHolder historyHolder)
        {
            var result = new List<IHistoryItem>();
            foreach (var item in historyHolder.History)
            {
                if (this.Apply(item) is HistoryItemDom closed)
                    result.Add(closed);
            }
            if (this.book != null)
                result.Add(this.book);
            return result;
        }

        public override void ProcessQuote(MessageQuote messageQuote)
        {
            IHistoryItem item = messageQuote switch
            {
                Level2Quote level2 => new HistoryItemLevel2(level2),
                DOMQuote dom => new HistoryItemDom(dom),
                _ => null,
            };
            if (item == null)
                return;
            bool isNew = this.book == null;
            if (this.Apply(item) != null || isNew)
                this.OnNewHistoryItem(new HistoryEventArgs { HistoryItem = this.book });
            else
                this.OnHistoryItemUpdated(new HistoryEventArgs { HistoryItem = this.book });
        }

        /// <summary>Applies one change (or a whole snapshot); returns the previous period's book when the change opens a new period.</summary>
        private HistoryItemDom Apply(IHistoryItem item)
        {
            long bar = item.TicksLeft - item.TicksLeft % this.period;
            HistoryItemDom closed = null;
            if (this.book == null || bar > this.barTicks)
            {
                closed = this.book;
                this.book = this.book == null ? new HistoryItemDom() : new HistoryItemDom(this.book);
                this.book.TicksLeft = this.barTicks = bar;
            }
            if (item is HistoryItemDom snapshot)
            {
                this.book.Bids = snapshot.Bids.Select(l => new HistoryItemLevel2(l)).ToList();
                this.book.Asks = snapshot.Asks.Select(l => new HistoryItemLevel2(l)).ToList();
            }
            else if (item is HistoryItemLevel2 level2)
            {
                var side = level2.PriceType == QuotePriceType.Bid ? this.book.Bids : this.book.Asks;
                side.RemoveAll(l => l.Id == level2.Id);
                if (!level2.Closed)
                    side.Add(new HistoryItemLevel2(level2));
            }
            return closed;
        }
    }
}
