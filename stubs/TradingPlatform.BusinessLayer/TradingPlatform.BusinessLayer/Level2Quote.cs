// Stand-in for the trading platform's API: one level of a symbol's order book.
using TradingPlatform.BusinessLayer.Integration;
using System;

namespace TradingPlatform.BusinessLayer
{
    public class Level2Quote : Message
    {
        public Level2Quote(QuotePriceType priceType, string symbolId, string id, double price, double size, DateTime time)
        {
            this.PriceType = priceType;
            this.SymbolId = symbolId;
            this.Id = id;
            this.Price = price;
            this.Size = size;
            this.Time = time;
        }

        public QuotePriceType PriceType { get; }
        public string SymbolId { get; }
        public string Id { get; }
        public double Price { get; }
        public double Size { get; }
        public DateTime Time { get; }
        public bool Closed { get; set; }
    }
}
