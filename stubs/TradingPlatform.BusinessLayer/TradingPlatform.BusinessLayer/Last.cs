// Stand-in for the trading platform's API: a symbol's trade print.
using TradingPlatform.BusinessLayer.Integration;
using System;

namespace TradingPlatform.BusinessLayer
{
    public class Last : Message
    {
        public Last(string symbolId, double price, double size, DateTime time)
        {
            this.SymbolId = symbolId;
            this.Price = price;
            this.Size = size;
            this.Time = time;
        }

        public string SymbolId { get; }
        public double Price { get; }
        public double Size { get; }
        public DateTime Time { get; }
        public AggressorFlag AggressorFlag { get; set; }
    }
}
