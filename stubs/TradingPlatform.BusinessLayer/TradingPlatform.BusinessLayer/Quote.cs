// Stand-in for the trading platform's API: a live bid/ask quote.
using System;
namespace TradingPlatform.BusinessLayer
{
    public partial class Quote : MessageQuote
    {
        public Quote(string symbolId, double bid, double bidSize, double ask, double askSize, DateTime time)
            : base(symbolId, time)
        {
            this.Bid = bid;
            this.BidSize = bidSize;
            this.Ask = ask;
            this.AskSize = askSize;
        }

        public double Bid { get; set; }

        public double BidSize { get; set; }

        public double Ask { get; set; }

        public double AskSize { get; set; }
    }
}
