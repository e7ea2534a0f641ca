// Stand-in for the trading platform's API: a live trade.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class Last : MessageQuote
    {
        public Last(string symbolId, double price, double size, DateTime time)
            : base(symbolId, time)
        {
            this.Price = price;
            this.Size = size;
        }

        public double Price { get; set; }

        public double Size { get; set; }

        public TickDirection TickDirection { get; set; }

        public AggressorFlag AggressorFlag { get; set; }

        public string Buyer { get; set; }

        public string Seller { get; set; }

        public double OpenInterest { get; set; } = double.NaN;

        public double QuoteAssetVolume { get; set; } = double.NaN;

        public double FundingRate { get; set; } = double.NaN;
    }
}
