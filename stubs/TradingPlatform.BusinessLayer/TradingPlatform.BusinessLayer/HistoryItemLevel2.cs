// Stand-in for the trading platform's API: one order-book level of level-2 history.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class HistoryItemLevel2 : HistoryItem
    {
        public HistoryItemLevel2()
        {
        }

        public HistoryItemLevel2(HistoryItemLevel2 other)
        {
            this.TicksLeft = other.TicksLeft;
            this.Id = other.Id;
            this.Price = other.Price;
            this.Size = other.Size;
            this.PriceType = other.PriceType;
            this.Closed = other.Closed;
        }

        public HistoryItemLevel2(Level2Quote quote)
        {
            this.TicksLeft = quote.Time.Ticks;
            this.Id = quote.Id;
            this.Price = quote.Price;
            this.Size = quote.Size;
            this.PriceType = quote.PriceType;
            this.Closed = quote.Closed;
        }

        public string Id { get; set; }

        public double Price { get; set; }

        public double Size { get; set; }

        public QuotePriceType PriceType { get; set; }

        public bool Closed { get; set; }

        public override long TicksRight { get => this.TicksLeft; set { } }

        public override double this[PriceType priceType] => priceType switch
        {
            TradingPlatform.BusinessLayer.PriceType.Size or TradingPlatform.BusinessLayer.PriceType.Volume => this.Size,
            TradingPlatform.BusinessLayer.PriceType.Bid => this.PriceType == QuotePriceType.Bid ? this.Price : double.NaN,
            TradingPlatform.BusinessLayer.PriceType.Ask => this.PriceType == QuotePriceType.Ask ? this.Price : double.NaN,
            _ => this.Price,
        };
    }
}
