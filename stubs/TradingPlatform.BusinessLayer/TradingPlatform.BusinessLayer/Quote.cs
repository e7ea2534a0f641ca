// Stand-in for the trading platform's API: a symbol's best bid and ask.
using TradingPlatform.BusinessLayer.Integration;
using System;

namespace TradingPlatform.BusinessLayer
{
    public class Quote : Message
    {
        public Quote(string symbolId, double bid, double bidSize, double ask, double askSize, DateTime time)
        {
            this.SymbolId = symbolId;
            this.Bid = bid;
            this.BidSize = bidSize;
            this.Ask = ask;
            this.AskSize = askSize;
            this.Time = time;
        }

        public string SymbolId { get; }
        public double Bid { get; }
        public double BidSize { get; }
        public double Ask { get; }
        public double AskSize { get; }
        public DateTime Time { get; }
    }
}
