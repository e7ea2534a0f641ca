// Stand-in for the trading platform's API: an order-book snapshot of DOM history.
using System;
using System.Collections.Generic;
using System.Linq;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemDom : HistoryItem
    {
        public HistoryItemDom()
        {
        }

        public HistoryItemDom(HistoryItemDom other)
        {
            this.TicksLeft = other.TicksLeft;
            this.Bids = other.Bids.Select(l => new HistoryItemLevel2(l)).ToList();
            this.Asks = other.Asks.Select(l => new HistoryItemLevel2(l)).ToList();
        }

        public HistoryItemDom(DOMQuote quote)
        {
            this.TicksLeft = quote.Time.Ticks;
            this.Bids = quote.Bids.Select(l => new HistoryItemLevel2(l)).ToList();
            this.Asks = quote.Asks.Select(l => new HistoryItemLevel2(l)).ToList();
        }

        public List<HistoryItemLevel2> Bids { get; set; } = new List<HistoryItemLevel2>();

        public List<HistoryItemLevel2> Asks { get; set; } = new List<HistoryItemLevel2>();

        public override long TicksRight { get => this.TicksLeft; set { } }

        public override double this[PriceType priceType] => priceType switch
        {
            PriceType.Bid => this.Bids.Count > 0 ? this.Bids.Max(l => l.Price) : double.NaN,
            PriceType.Ask => this.Asks.Count > 0 ? this.Asks.Min(l => l.Price) : double.NaN,
            _ => double.NaN,
        };
    }
}
