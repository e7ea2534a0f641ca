// Stand-in for the trading platform's API: a live mark price.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class Mark : MessageQuote
    {
        public Mark(string symbolId, DateTime time, double price, double size)
            : base(symbolId, time)
        {
            this.Price = price;
            this.Size = size;
        }

        public double Price { get; set; }

        public double Size { get; set; }
    }
}
