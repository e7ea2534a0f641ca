// Stand-in for the trading platform's API: a live change of one order-book level.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class Level2Quote : MessageQuote
    {
        public Level2Quote(QuotePriceType priceType, string symbolId, string id, double price, double size, DateTime time)
            : base(symbolId, time)
        {
            this.PriceType = priceType;
            this.Id = id;
            this.Price = price;
            this.Size = size;
        }

        public QuotePriceType PriceType { get; set; }

        public string Id { get; set; }

        public double Price { get; set; }

        public double Size { get; set; }

        public bool Closed { get; set; }
    }
}
